/*
 * Ties the embedded markup resource to this popup page so it can be found at runtime, then loads
 * that markup onto the page and stores each named editor and the save button in a field for the
 * page's other code to use.
 */
[assembly:Xamarin.Forms.Xaml.XamlResourceIdAttribute("TELROTRA.PP.PP0360_POP_PLAN.xaml", "PP/PP0360_POP_PLAN.xaml", typeof(global::TELROTRA.PP.PP0360_POP_PLAN))]
namespace TELROTRA.PP {
    
    
    public partial class PP0360_POP_PLAN : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private void __InitComponentRuntime() {
            // Loading must run first, because the names searched for below exist only in the name
            // scope this load builds.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PP0360_POP_PLAN));
            // Each lookup matches a markup name and casts to the stated editor type.
            ITEMCD = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "ITEMCD");
            ITEMNM = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "ITEMNM");
            EMP_CNT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "EMP_CNT");
            WORK_TIME = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "WORK_TIME");
            OVER_EMP_CNT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "OVER_EMP_CNT");
            OVER_TIME = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "OVER_TIME");
            PLAN_QTY = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "PLAN_QTY");
            PROD_QTY = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "PROD_QTY");
            // PLAN_SEQ is the only selection control; the other inputs are text editors.
            PLAN_SEQ = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.ComboBoxEdit>(this, "PLAN_SEQ");
            txtQTY = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.TextEdit>(this, "txtQTY");
            // SAVE is the page's only button looked up here.
            SAVE = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DevExpress.XamarinForms.Editors.SimpleButton>(this, "SAVE");
        }
        
    }
}
