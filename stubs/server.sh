#!/usr/bin/env bash
# Starts the stand-in for the plant's server (stubs/Server over MariaDB, stubs/sql), all on 127.0.0.1.
#   stubs/server.sh start   MariaDB (own data folder under run/, port TELROTRA_DB_PORT=3307, socket run/mysqld.sock)
#                           unless one already answers there; a fresh database loaded from stubs/sql/*.sql in name order;
#                           the web service on 127.0.0.1:TELROTRA_WEB_PORT (9292) unless one already answers; waits for
#                           GET /GUI/TELROTRA_WebSvr.asmx to answer 200.
#   stubs/server.sh load    reloads the database only (fresh copy of the SQL files).
#   stubs/server.sh stop    stops what start started (by the PIDs it wrote under run/).
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${TELROTRA_RUN:-$ROOT/run}
DB_PORT=${TELROTRA_DB_PORT:-3307}
WEB_PORT=${TELROTRA_WEB_PORT:-9292}
HOST=${TELROTRA_HOST:-127.0.0.1}  # a loopback address; the app reaches it through its preference IP
SOCK=$RUN/mysqld.sock
URL=http://$HOST:$WEB_PORT/GUI/TELROTRA_WebSvr.asmx
export TELROTRA_DB_PORT=$DB_PORT TELROTRA_WEB_PORT=$WEB_PORT TELROTRA_HOST=$HOST
SQL=(mariadb --protocol=socket --socket="$SOCK" -uroot --default-character-set=utf8mb4)

web_up() {  # GET the .asmx over bash's /dev/tcp; up when the status line says 200
  local line; { exec 3<>"/dev/tcp/$HOST/$WEB_PORT"; } 2>/dev/null || return 1
  printf 'GET /GUI/TELROTRA_WebSvr.asmx HTTP/1.0\r\nHost: %s\r\n\r\n' "$HOST" >&3
  read -r -t 5 line <&3 || true; exec 3<&-; [[ $line == *" 200 "* ]]
}
db_up() { mariadb-admin --protocol=socket --socket="$SOCK" -uroot ping >/dev/null 2>&1; }
wait_for() { for _ in $(seq 1 "$2"); do "$1" && return 0; sleep 0.5; done; echo "server.sh: $1 timed out (logs: $3)" >&2; return 1; }

start_db() {
  db_up && return 0
  local data=$RUN/mariadb
  if [ ! -d "$data/mysql" ]; then
    mkdir -p "$data"
    mariadb-install-db --no-defaults --datadir="$data" --user="$(id -un)" --auth-root-authentication-method=normal \
      --skip-test-db >"$RUN/mariadb-install.log" 2>&1 || { cat "$RUN/mariadb-install.log" >&2; return 1; }
  fi
  mariadbd --no-defaults --datadir="$data" --socket="$SOCK" --port="$DB_PORT" --bind-address=127.0.0.1 \
    --user="$(id -un)" --pid-file="$RUN/mariadbd.pid" --log-error="$RUN/mariadb.log" \
    --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci >/dev/null 2>&1 &
  echo $! >"$RUN/mariadb.started"
  wait_for db_up 120 "$RUN/mariadb.log"
}

load_db() {
  "${SQL[@]}" -e "DROP DATABASE IF EXISTS telrotra; CREATE DATABASE telrotra CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
    CREATE USER IF NOT EXISTS 'telrotra'@'127.0.0.1' IDENTIFIED BY 'telrotra';
    CREATE USER IF NOT EXISTS 'telrotra'@'localhost' IDENTIFIED BY 'telrotra';
    GRANT ALL ON telrotra.* TO 'telrotra'@'127.0.0.1'; GRANT ALL ON telrotra.* TO 'telrotra'@'localhost';"
  for f in "$ROOT"/stubs/sql/*.sql; do
    "${SQL[@]}" telrotra <"$f" || { echo "server.sh: loading $f failed" >&2; return 1; }
  done
}

start_web() {
  web_up && return 0
  dotnet build "$ROOT/stubs/Server/Server.csproj" -c Release -nologo -v q >"$RUN/server-build.log" 2>&1 \
    || { cat "$RUN/server-build.log" >&2; return 1; }
  (cd "$ROOT/stubs/Server" && exec dotnet bin/Release/net10.0/Server.dll) >"$RUN/server.log" 2>&1 &
  echo $! >"$RUN/server.started"
  wait_for web_up 120 "$RUN/server.log"
}

stop_pid() {  # stop the process whose PID start wrote to $1, if it still runs
  [ -f "$1" ] || return 0
  local pid; pid=$(cat "$1"); rm -f "$1"
  kill "$pid" 2>/dev/null || return 0
  for _ in $(seq 1 60); do kill -0 "$pid" 2>/dev/null || return 0; sleep 0.5; done
  kill -9 "$pid" 2>/dev/null || true
}

case "${1:-start}" in
  start) mkdir -p "$RUN"; start_db; load_db; start_web; echo "server stand-in: $URL (MariaDB 127.0.0.1:$DB_PORT, $SOCK)";;
  load) load_db;;
  stop) stop_pid "$RUN/server.started"; stop_pid "$RUN/mariadb.started";;
  *) echo "usage: $0 start|load|stop" >&2; exit 2;;
esac
