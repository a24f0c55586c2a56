#!/usr/bin/env bash
# Builds the solution and runs every test assembly under Mono (inside Xvfb when there is no display).
# Ends with one line "N passed, N failed" over all assemblies; exits non-zero when a test fails.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build BATDesktop.sln -nologo -v q -clp:ErrorsOnly || exit 1
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
out=$(mktemp -d)
x=""
[ -z "${DISPLAY:-}" ] && x='xvfb-run -a -s "-screen 0 1280x1024x24"'
status=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  [ -f "$dll" ] || continue
  name=$(basename "$dll" .dll)
  # libgdiplus may abort the process natively (a double free in its font finalizer) or hang in Mono's crash
  # reporter: such a run writes no results, is stopped after 10 minutes, and is run once more.
  for try in 1 2; do
    eval "$x timeout -k 10 600 mono \"$runner\" \"$dll\" -noshadow -parallel none -xml \"$out/$name.xml\"" && break
    [ -f "$out/$name.xml" ] && { status=1; break; }
    echo "$name: the runner stopped without results (try $try)"
  done
  [ -f "$out/$name.xml" ] || { echo "$name: the runner wrote no results"; status=1; }
done
python3 - "$out" <<'PY'
import glob, sys, xml.etree.ElementTree as ET
passed = failed = 0
for f in glob.glob(sys.argv[1] + "/*.xml"):
    for a in ET.parse(f).getroot().iter("assembly"):
        passed += int(a.get("passed", 0)); failed += int(a.get("failed", 0)) + int(a.get("errors", 0))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed else 0)
PY
[ $? -eq 0 ] || status=1
rm -rf "$out"
exit $status
