#!/usr/bin/env bash
# Usage: ./example.sh login|double|triple|users [NAME=value ...]
# Installs what is missing (Mono, PostgreSQL), starts PostgreSQL, creates the users database
# shareddb from db/schema.sql unless it exists, builds examples/Example and runs it under Mono.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v pg_ctlcluster >/dev/null || need+=(postgresql)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi

# PostgreSQL on 127.0.0.1, user postgres with password postgres; the database is kept between runs.
cluster=$(pg_lsclusters -h | awk 'NR==1 {print $1" "$2}')
pg_ctlcluster $cluster start 2>/dev/null || true
su postgres -c "psql -q -c \"alter user postgres password 'postgres'\""
if [ -z "$(su postgres -c "psql -tAc \"select 1 from pg_database where datname = 'shareddb'\"")" ]; then
    su postgres -c "createdb shareddb"
    PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d shareddb -v ON_ERROR_STOP=1 -f db/schema.sql
fi
export SHAREDDB_LOCAL="${SHAREDDB_LOCAL:-Host=127.0.0.1;Username=postgres;Password=postgres;Database=shareddb}"

dotnet build examples/Example -c Release -nologo -v q
mono examples/Example/bin/Release/net48/Example.exe "$@"
