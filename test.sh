#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb, PostgreSQL), starts PostgreSQL, creates the test users
# databases from db/schema.sql, builds the library, the GemCard stand-in and the tests, and runs
# the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb)
command -v pg_ctlcluster >/dev/null || need+=(postgresql)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi

# PostgreSQL on 127.0.0.1, user postgres with password postgres; the tests' databases.
cluster=$(pg_lsclusters -h | awk 'NR==1 {print $1" "$2}')
pg_ctlcluster $cluster start 2>/dev/null || true
su postgres -c "psql -q -c \"alter user postgres password 'postgres'\""
for db in shareddb_local shareddb_remote; do
    su postgres -c "dropdb --if-exists $db && createdb $db"
    PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d $db -v ON_ERROR_STOP=1 -f db/schema.sql
done

xvfb-run -a dotnet test tests/SharedDatabase.Tests
