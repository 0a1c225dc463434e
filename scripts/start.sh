#!/usr/bin/env bash
# Builds if needed, starts the tax server stand-in (stubs/TaxServer, on 127.0.0.1:18787 as Config/XTCS.xml
# names it; its data in build/taxserver/data) unless it is already running, and starts the main program
# (README: "Start"). Needs an X display ($DISPLAY). The stand-in stops with the program.
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f build/bin/Prisavex.Ralnevio.exe ] && [ -f build/taxserver/TaxServer.exe ] || { bash scripts/install.sh; dotnet build Prisavex.Ralnevio.csproj -nologo -v q; }
# The printer: CUPS with a cups-pdf queue "PDF" as the default (prints land as PDF files in ~/PDF).
if command -v cupsd >/dev/null && [ -f /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd ]; then
  pgrep -x cupsd >/dev/null || cupsd
  for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
  lpstat -p PDF >/dev/null 2>&1 || { lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null && lpadmin -d PDF; } || true
fi
server_pid=
if ! (exec 3<>/dev/tcp/127.0.0.1/18787) 2>/dev/null; then
  mono build/taxserver/TaxServer.exe --port 18787 --data build/taxserver/data >>build/taxserver/TaxServer.log 2>&1 &
  server_pid=$!
  trap '[ -n "$server_pid" ] && kill "$server_pid" 2>/dev/null || true' EXIT
fi
cd build/bin
MONO_IOMAP=all mono Prisavex.Ralnevio.exe "$@"
