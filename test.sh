#!/usr/bin/env bash
# Builds libPrint and runs all its tests against a fresh local PostgreSQL 'census' database.
set -euo pipefail
cd "$(dirname "$0")"

if ! compgen -G "/usr/lib/postgresql/*/bin/postgres" >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
if ! pg_isready -q; then
    rm -f /var/run/postgresql/.s.PGSQL.*.lock   # left by a server that is no longer running
    service postgresql start
fi

(cd / && su postgres -c "psql -q -v ON_ERROR_STOP=1") <<'SQL'
SET client_min_messages = warning;
DROP DATABASE IF EXISTS census;
DROP ROLE IF EXISTS census;
CREATE ROLE census LOGIN PASSWORD 'census';
CREATE DATABASE census OWNER census;
SQL
PGPASSWORD=census psql -q -v ON_ERROR_STOP=1 -h localhost -U census -d census -f src/DataAccess/CensusData.sql

export CENSUS_DB="Host=localhost;Database=census;Username=census;Password=census"
dotnet test tests/libPrint.Tests
