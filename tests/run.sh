#!/usr/bin/env bash
# Builds the solution, starts the local services the tests need, runs every
# tests/*.Tests assembly with xunit.runner.console under mono and ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build BackEnd.sln -v q -nologo -clp:ErrorsOnly || exit 1
RUN="$PWD/.run"; rm -rf "$RUN"; mkdir -p "$RUN"
PIDS=()
trap 'for p in "${PIDS[@]:-}"; do [ -n "$p" ] && kill "$p" 2>/dev/null; done' EXIT

PKGS=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
RUNNER="$PKGS/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
for dll in tests/*.Tests/bin/Debug/net48/*.Tests.dll; do
  [ -f "$dll" ] || continue
  mono "$RUNNER" "$dll" -noshadow -nologo -xml "$RUN/$(basename "$dll").xml" || status=1
done
python3 - "$RUN" <<'PY'
import glob, sys, xml.etree.ElementTree as ET
p = f = 0
for x in glob.glob(sys.argv[1] + "/*.xml"):
    for a in ET.parse(x).getroot().iter("assembly"):
        p += int(a.get("passed", 0)); f += int(a.get("failed", 0)) + int(a.get("errors", 0))
print("%d passed, %d failed" % (p, f))
PY
exit $status
