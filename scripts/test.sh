#!/usr/bin/env bash
# Installs what is missing, builds every part into tests/bin (the web root's bin/ stays as a started
# site loaded it), reloads the tests' own database (settings.env) and runs the tests under Mono.
# Prints "N passed, N failed" last and exits non-zero when a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh || exit 1
out=tests/bin/Debug/net48
dotnet build CyteLin.slnx -nologo -v q -p:OutDir="$PWD/$out/" || exit 1
bash CyteLin.Data/mariadb-start.sh --tests || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
mono "$runner" $out/Tests.dll -noshadow -parallel none | tee /tmp/cytelin-tests.log
rc=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" /tmp/cytelin-tests.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
