#!/usr/bin/env bash
# Builds what is needed and starts one program under mono (under Xvfb when there is no display):
#   ./run.sh ui | engineer | commui | pmusim | ssc | servicepack  [arguments...]
set -e
cd "$(dirname "$0")"
prog=${1:-}; shift || true
dotnet build Siguard.sln -nologo -v q -clp:ErrorsOnly >/dev/null
here=$PWD
gui() { if [ -z "${DISPLAY:-}" ]; then exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$@"; else exec mono "$@"; fi; }
case "$prog" in
  ui)          gui SiguardUI/bin/Debug/net48/SiguardUI.exe simu "-xml:$here/SiguardUI/bin/Debug/net48/PDP_config.xml" "$@" ;;
  engineer)    export MONO_REGISTRY_PATH=$here/SiguardEngineer/registry; gui SiguardEngineer/bin/Debug/net48/SiguardEngineer.exe "$@" ;;
  commui)      gui 011_CommUIcs/bin/Debug/net48/PMU_Comm_UI.exe "$@" ;;
  pmusim)      cd 019_WindowsFormsApplication1/bin/Debug/net48 && gui PMUSimulator.exe "$@" ;;
  ssc)         MONO_REGISTRY_PATH=$here/034_SSC/registry exec mono 034_SSC/bin/Debug/net48/SSC.exe "$@" ;;
  servicepack) exec mono "$here/022_PDP2/bin/Debug/net48/ServicePackSetup.exe" "$@" ;;
  *) echo "usage: ./run.sh ui|engineer|commui|pmusim|ssc|servicepack [arguments...]"; exit 2 ;;
esac
