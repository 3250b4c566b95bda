#!/usr/bin/env bash
# Usage: ./example.sh login|double|triple|users [NAME=value ...]
# Installs what is missing (Mono, PostgreSQL), starts PostgreSQL, creates the users database
# shareddb from db/schema.sql unless it exists, builds examples/Example and runs it under Mono.
set -euo pipefail
cd "$(dirname "$0")"

# db/start.sh would take this script's arguments as its own: source it from a function.
start_db() { . db/start.sh; }
start_db

# The users database is kept between runs.
if [ -z "$(su postgres -c "psql -tAc \"select 1 from pg_database where datname = 'shareddb'\"")" ]; then
    su postgres -c "createdb shareddb"
    PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d shareddb -v ON_ERROR_STOP=1 -f db/schema.sql
fi
export SHAREDDB_LOCAL="${SHAREDDB_LOCAL:-Host=127.0.0.1;Username=postgres;Password=postgres;Database=shareddb}"

dotnet build examples/Example -c Release -nologo -v q
mono examples/Example/bin/Release/net48/Example.exe "$@"
