#!/usr/bin/env bash
# Builds what is needed and starts one program under mono (under Xvfb when there is no display):
#   ./run.sh ui | engineer | commui | pmusim | ssc | servicepack  [arguments...]
set -e
from=$PWD
cd "$(dirname "$0")"
prog=${1:-}; shift || true
dotnet build Siguard.sln -nologo -v q -clp:ErrorsOnly >/dev/null
here=$PWD
gui() { if [ -z "${DISPLAY:-}" ]; then exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$@"; else exec mono "$@"; fi; }
case "$prog" in
  ui)          gui SiguardUI/bin/Debug/net48/SiguardUI.exe simu "-xml:$here/SiguardUI/bin/Debug/net48/PDP_config.xml" "$@" ;;
  engineer)    export MONO_REGISTRY_PATH=$here/SiguardEngineer/registry; gui SiguardEngineer/bin/Debug/net48/SiguardEngineer.exe "$@" ;;
  commui)      exec 3> >(exec mono stubs/PdpHost/bin/Debug/net48/pdphost.exe pmu:7:SIMPMU1:127.0.0.1:4712 pmu:8:SIMPMU2:127.0.0.1:4713 pdc:1:PDC1:127.0.0.1:4800)
               gui 011_CommUIcs/bin/Debug/net48/PMU_Comm_UI.exe "$@" ;;
  pmusim)      cd 019_WindowsFormsApplication1/bin/Debug/net48 && gui PMUSimulator.exe "$@" ;;
  ssc)         MONO_REGISTRY_PATH=$here/034_SSC/registry exec mono 034_SSC/bin/Debug/net48/SSC.exe "$@" ;;
  servicepack) reg="$here/022_PDP2/registry/LocalMachine/software/siemens/siguard pdp"   # the key names 022_PDP2/PDP
               [ -f "$reg/values.xml" ] || { mkdir -p "$reg" "$here/022_PDP2/PDP/bin"; printf '<values>\n<value name="InstallPath"\ntype="string">%s</value>\n<value name="ConfigPath"\ntype="string">%s</value>\n</values>\n' "$here/022_PDP2/PDP" "$here/022_PDP2/PDP/config" >"$reg/values.xml"; }
               cd "$from"; MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$here/022_PDP2/registry} exec mono "$here/022_PDP2/bin/Debug/net48/ServicePackSetup.exe" "$@" ;;
  *) echo "usage: ./run.sh ui|engineer|commui|pmusim|ssc|servicepack [arguments...]"; exit 2 ;;
esac
