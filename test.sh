#!/usr/bin/env bash
# Installs what is missing, builds the library, the GemCard stand-in and the tests, and runs the
# tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi

xvfb-run -a dotnet test tests/SharedDatabase.Tests
