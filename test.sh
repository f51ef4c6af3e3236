#!/usr/bin/env bash
# Builds every project, starts MariaDB and the server stand-in, runs every test, then stops what
# it started.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TELROTRA.sln
trap 'bash stubs/server.sh stop' EXIT
bash stubs/server.sh start
dotnet test tests/TELROTRA.Tests/TELROTRA.Tests.csproj --no-build
