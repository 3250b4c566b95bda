#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb, PostgreSQL), starts PostgreSQL, creates the test users
# databases from db/schema.sql, builds the library, the GemCard stand-in and the tests, and runs
# the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"

. db/start.sh xvfb-run xvfb

# The tests' users databases.
for db in shareddb_local shareddb_remote; do
    su postgres -c "dropdb --if-exists $db && createdb $db"
    PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d $db -v ON_ERROR_STOP=1 -f db/schema.sql
done

# A dialog test that waits on a window nobody answers fails after a minute instead of hanging.
xvfb-run -a dotnet test tests/SharedDatabase.Tests --blame-hang-timeout 60s --blame-hang-dump-type none
