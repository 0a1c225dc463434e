#!/usr/bin/env bash
# Installs, builds and runs the tests under Xvfb (README: "Test").
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
dotnet build Prisavex.Ralnevio.sln -nologo -v q
display=:$((90 + RANDOM % 100))
Xvfb "$display" -screen 0 1280x900x24 >/dev/null 2>&1 &
xvfb_pid=$!
trap 'kill $xvfb_pid 2>/dev/null || true' EXIT
sleep 2
set +e
(cd build/test/bin && DISPLAY="$display" MONO_IOMAP=all timeout 1800 mono xunit.console.exe Prisavex.Ralnevio.Tests.dll -noappdomain) | tee /tmp/prisavex-tests.log
status=${PIPESTATUS[0]}
set -e
# The plain closing line: passed and failed counts from the runner's summary.
summary=$(grep -E "Total: [0-9]+" /tmp/prisavex-tests.log | tail -n 1 || true)
if [ -n "$summary" ]; then
  total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
fi
exit $status
