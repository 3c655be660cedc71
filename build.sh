#!/usr/bin/env bash
# Installs what is missing (Debian's mono, Xvfb), builds Siguard.sln and runs every test assembly
# under mono with a virtual display. The last line it prints is "N passed, N failed".
set -u
cd "$(dirname "$0")"

missing=""
command -v mono >/dev/null 2>&1 || missing="$missing mono-complete"
command -v xvfb-run >/dev/null 2>&1 || missing="$missing xvfb"
command -v xauth >/dev/null 2>&1 || missing="$missing xauth"
if [ -n "$missing" ]; then
  SUDO=""; [ "$(id -u)" = 0 ] || SUDO="sudo"
  $SUDO apt-get update -qq && DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq $missing >/dev/null || { echo "install failed:$missing"; echo "0 passed, 1 failed"; exit 1; }
fi

if ! dotnet build Siguard.sln -nologo -v q -clp:ErrorsOnly; then
  echo "build failed"; echo "0 passed, 1 failed"; exit 1
fi

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
assemblies=$(ls tests/*/bin/Debug/net48/*.Tests.dll 2>/dev/null)
if [ -z "$assemblies" ]; then echo "0 passed, 0 failed"; exit 0; fi

# each test assembly runs in a process of its own: the programs under test keep process-wide state
# (WinForms' first UI thread, the command line, registry and environment settings)
log=$(mktemp)
rc=0
for a in $assemblies; do
  # timeout runs mono itself: a hung mono is killed, and the pipe to tee closes with it
  xvfb-run -a -s "-screen 0 1280x1024x24" timeout -k 30 1200 mono "$runner" "$a" -noappdomain -parallel none -nologo 2>&1 | tee -a "$log"
  [ "${PIPESTATUS[0]}" = 0 ] || rc=1
done
read total failed < <(grep -o 'Total: *[0-9]*, Errors: *[0-9]*, Failed: *[0-9]*, Skipped: *[0-9]*' "$log" |
  sed 's/[^0-9]\+/ /g' | awk '{t+=$1; e+=$2; f+=$3; s+=$4} END {print t-s, f+e}')
rm -f "$log"
total=${total:-0}; failed=${failed:-0}
[ "$rc" = 0 ] || [ "$failed" != 0 ] || failed=1
echo "$((total - failed)) passed, $failed failed"
[ "$failed" = 0 ]
