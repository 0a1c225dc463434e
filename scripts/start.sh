#!/usr/bin/env bash
# Builds if needed, starts the tax server stand-in (stubs/TaxServer, on 127.0.0.1:18787 as Config/XTCS.xml
# names it; its data in build/taxserver/data) unless it is already running, and starts the main program
# (README: "Start"). Needs an X display ($DISPLAY). The stand-in stops with the program.
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f build/bin/Prisavex.Ralnevio.exe ] && [ -f build/taxserver/TaxServer.exe ] || { bash scripts/install.sh; dotnet build Prisavex.Ralnevio.csproj -nologo -v q; }
server_pid=
if ! (exec 3<>/dev/tcp/127.0.0.1/18787) 2>/dev/null; then
  mono build/taxserver/TaxServer.exe --port 18787 --data build/taxserver/data >>build/taxserver/TaxServer.log 2>&1 &
  server_pid=$!
  trap '[ -n "$server_pid" ] && kill "$server_pid" 2>/dev/null || true' EXIT
fi
cd build/bin
MONO_IOMAP=all mono Prisavex.Ralnevio.exe "$@"
