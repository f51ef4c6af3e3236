/*
 * Calls the server's PDA web method directly through the generated SOAP proxy, passing a procedure
 * name with parallel arrays of parameter names and values, and reads the returned DataSet.
 */
using System.Data;
using System.Web.Services.Protocols;
using TELROTRA.Droid.WebReference;
using Xunit;

namespace TELROTRA.Tests
{
    // The server stand-in, called through the project's own proxy as the Android head calls it.
    public class ServerTests
    {
        static DataSet Call(string proc, string[] names, object[] values)
        {
            var svc = new TELROTRA_WebSvr { Url = "http://" + AppDriver.Host + ":9292/GUI/TELROTRA_WebSvr.asmx" };
            return svc.ExecuteWebService_PDA(proc, names, values, null);
        }

        static DataSet Serial(string sn)
        {
            // Only SN carries a value; MAC_ADDR and IP go as empty strings.
            return Call("POP_SN_PROCESS", new[] { "MAC_ADDR", "IP", "SN" }, new object[] { "", "", sn });
        }

        [Fact]
        public void RegisteredSerialGivesItsCompanyAndPlant()
        {
            DataRow row = Serial("PDA-0001").Tables[0].Rows[0];
            Assert.Equal("1000", row["COCD"].ToString());
            Assert.Equal("P100", row["PLANT_CD"].ToString());
        }

        [Fact]
        public void UnknownSerialGivesAnEmptyTable()
        {
            DataSet ds = Serial("NO-SUCH-PDA");
            Assert.Single(ds.Tables);
            // An unknown serial still returns one table, just with no rows.
            Assert.Empty(ds.Tables[0].Rows);
        }

        [Fact]
        public void FailingProcedureComesBackAsASoapFault()
        {
            // A failing procedure reaches the caller as a SoapException.
            Assert.Throws<SoapException>(() => Call("NO_SUCH_PROCEDURE", new[] { "A" }, new object[] { "1" }));
        }
    }
}
