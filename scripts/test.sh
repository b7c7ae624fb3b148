#!/bin/bash
# Builds everything and runs the tests under Mono; ends with the line "N passed, N failed".
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet test CityServer.slnx 2>&1 | tee /tmp/cityserver-test.log
status=${PIPESTATUS[0]}
summary=$(grep -E "^(Passed|Failed)!" /tmp/cityserver-test.log | tail -1)
passed=$(echo "$summary" | sed -n 's/.*Passed: *\([0-9]*\).*/\1/p')
failed=$(echo "$summary" | sed -n 's/.*Failed: *\([0-9]*\).*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
