#!/usr/bin/env bash
# Starts the local PostgreSQL server when it is not running, makes a fresh database "dorlania" from
# src/Sql/schema.sql and runs the tests on it. Run as root on the machine of the server.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! pg_isready -q -h localhost; then
    # A server that was not shut down leaves its socket lock and pid file, whose process id may now be
    # another's, even a postgres process's. When nothing answers on the socket either, both are stale.
    pg_isready -q || rm -f /var/run/postgresql/.s.PGSQL.*.lock /var/lib/postgresql/*/main/postmaster.pid
    service postgresql start
fi
for _ in $(seq 30); do pg_isready -q -h localhost && break; sleep 1; done

# The tests connect over TCP as postgres with the password of their default connection string.
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""
su postgres -c "dropdb --if-exists dorlania && createdb dorlania"
su postgres -c "psql -q -v ON_ERROR_STOP=1 -d dorlania" < src/Sql/schema.sql

dotnet test tests
