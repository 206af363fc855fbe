#!/usr/bin/env bash
# Builds the solution and runs all tests under Mono. Installs Mono, libgdiplus and xvfb from
# Debian's packages where they are missing. Prints "N passed, N failed"; exits non-zero on a failure.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! ldconfig -p | grep -q libgdiplus; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq mono-complete libgdiplus xvfb xauth >/dev/null
fi
dotnet build Quarovan.sln -c Release -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all
runner=$(ls -d ~/.nuget/packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe)
mkdir -p test-results
set +e
# Tests listed in 004_QuarovanDamTests/excluded-tests.txt (by full name) are left out of the run.
where=$(grep -v '^#' 004_QuarovanDamTests/excluded-tests.txt | grep . | sed 's/.*/test != "&"/' | paste -sd '&' - | sed 's/&/ \&\& /g')
where="${NUNIT_WHERE:+($NUNIT_WHERE)${where:+ && }}$where"
for try in 1 2 3; do
  rm -f test-results/TestResult.xml
  # The tests run in the output folder: the first commit's tests read their data files
  # (TestData\..., copied there by the test project) relative to the working directory.
  (cd bin/Release && timeout 1500 xvfb-run -a -n $((100 + RANDOM % 800)) mono "$runner" Quarovan.Dam.Tests.dll --noheader --work=../../test-results ${where:+--where "$where"}) > test-results/console.txt 2>&1
  code=$?
  # Mono's libgdiplus/pango now and then crashes natively under the UI tests, taking the test agent
  # with it, or the agent's connection (or the agent hangs); such a run is run once more.
  grep -q "Native Crash Reporting\|Agent Process was terminated\|Tcp transport error" test-results/console.txt ||
    [ ! -f test-results/TestResult.xml ] || break
  echo "The test run broke off (try $try)."
done
set -e
tail -n 40 test-results/console.txt
python3 - <<'PY'
import xml.etree.ElementTree as ET, sys
r = ET.parse('test-results/TestResult.xml').getroot()
print(f"{r.get('passed')} passed, {r.get('failed')} failed, {r.get('skipped')} skipped")
PY
exit $code
