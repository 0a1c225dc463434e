#!/usr/bin/env bash
# Builds if needed and starts the main program (README: "Start"). Needs an X display ($DISPLAY).
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f build/bin/Prisavex.Ralnevio.exe ] || { bash scripts/install.sh; dotnet build Prisavex.Ralnevio.csproj -nologo -v q; }
# The printer: CUPS with a cups-pdf queue "PDF" as the default (prints land as PDF files in ~/PDF).
if command -v cupsd >/dev/null && [ -f /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd ]; then
  pgrep -x cupsd >/dev/null || cupsd
  for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
  lpstat -p PDF >/dev/null 2>&1 || { lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null && lpadmin -d PDF; } || true
fi
cd build/bin
MONO_IOMAP=all exec mono Prisavex.Ralnevio.exe "$@"
