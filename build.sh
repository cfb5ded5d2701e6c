#!/bin/bash
# Builds eTdsWizard and eTdsCorrection into bin/ and, with "test", runs the tests.
#   ./build.sh        build both programs
#   ./build.sh test   build, then run all tests (under Xvfb) and print "N passed, N failed"
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build build/eTdsCorrection/eTdsCorrection.csproj -nologo -v q -clp:NoSummary
dotnet build stubs/ReportRenderer/ReportRenderer.csproj -nologo -v q -clp:NoSummary
dotnet build stubs/ePayment/ePayment.csproj -nologo -v q -clp:NoSummary
bash stubs/TracesConverter/build.sh bin
dotnet build stubs/Captcha/Captcha.csproj -nologo -v q -clp:NoSummary
dotnet build stubs/eTdsDNF/eTdsDNF.csproj -nologo -v q -clp:NoSummary
dotnet build stubs/ReadFVUConsol/ReadFVUConsol.csproj -nologo -v q -clp:NoSummary
bash stubs/FVU/build.sh bin/FVU FVU.jar
gcc -shared -fPIC -O2 -o bin/winpath.so stubs/Windows/winpath.c -ldl
[ "$1" = "test" ] || exit 0
dotnet build tests/tests.csproj -nologo -v q -clp:NoSummary
# The tests run from tests/bin as the program runs from bin/: the same links, java and cmd.exe stand-ins.
mkdir -p tests/bin/FVU && cp bin/FVU/FVU.jar tests/bin/FVU/
cp bin/Captcha.exe bin/eTdsDNF2122.exe bin/ePayment.exe bin/eTdsWizardReport.exe bin/*.jar bin/winpath.so tests/bin/
cp -n bin/*.dll tests/bin/
ETDS_BIN=tests/bin stubs/Windows/etdswizard.sh --setup
RUNNER=$(ls -d ${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
# The runner sits beside the program, so that Application.StartupPath is the program folder.
cp "$(dirname "$RUNNER")"/* tests/bin/
set +e
(cd tests/bin && PATH="$PWD/../../stubs/Windows:$PATH" LANG=en_IN.UTF-8 xvfb-run -a env LD_PRELOAD="$PWD/winpath.so" mono xunit.console.exe tests.dll -parallel none) | tee "${TMPDIR:-/tmp}/etds-test.log"
rc=${PIPESTATUS[0]}
total=$(grep -oE "Total: [0-9]+" "${TMPDIR:-/tmp}/etds-test.log" | tail -1 | grep -oE "[0-9]+")
failed=$(grep -oE "Failed: [0-9]+" "${TMPDIR:-/tmp}/etds-test.log" | tail -1 | grep -oE "[0-9]+")
skipped=$(grep -oE "Skipped: [0-9]+" "${TMPDIR:-/tmp}/etds-test.log" | tail -1 | grep -oE "[0-9]+")
echo "$(( ${total:-0} - ${failed:-0} - ${skipped:-0} )) passed, ${failed:-0} failed"
[ -n "$total" ] && exit $rc || exit 1
