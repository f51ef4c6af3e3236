#!/usr/bin/env bash
# The start: builds the app with the device program, starts the server stand-in (stubs/server.sh), sets the
# app's preference IP to 127.0.0.1 in the preferences file (TELROTRA_PREFS, default run/prefs.txt) and runs
# the app on the device program, which reads commands from standard input (see README).
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$ROOT/run"
export TELROTRA_PREFS=${TELROTRA_PREFS:-$ROOT/run/prefs.txt}
dotnet build "$ROOT/stubs/Device/TELROTRA.Device.csproj" -nologo -v q >"$ROOT/run/device-build.log" 2>&1 \
  || { cat "$ROOT/run/device-build.log" >&2; exit 1; }
"$ROOT/stubs/server.sh" start >&2
touch "$TELROTRA_PREFS"
{ grep -v '^IP=' "$TELROTRA_PREFS" || true; echo "IP=${TELROTRA_HOST:-127.0.0.1}"; } >"$TELROTRA_PREFS.new"
mv "$TELROTRA_PREFS.new" "$TELROTRA_PREFS"
exec mono "$ROOT/stubs/Device/bin/Debug/net48/TELROTRA.Device.exe"
