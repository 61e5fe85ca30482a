#!/usr/bin/env bash
# Sets up a local PostgreSQL 15 database for the project (run as root):
#   bash db/setup.sh [database]      (default database: enterprise)
# Installs the Debian package postgresql only when it is missing, starts the cluster 15/main when
# it is down (waiting until it accepts connections), sets the postgres user's password to
# "postgres", creates the database when missing and applies DAL/Schema.sql (safe to apply again).
set -e
DB="${1:-enterprise}"
cd "$(dirname "$0")/.."

if [ ! -x /usr/lib/postgresql/15/bin/postgres ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
pg_lsclusters -h | grep -q '^15 *main ' || pg_createcluster 15 main
# A server that was just stopped may still be shutting down, and one just started may not accept
# connections yet: start the cluster whenever it is down, until it accepts connections (up to a minute).
for _ in $(seq 60); do
  pg_isready -q && break
  pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start || true
  sleep 1
done
pg_isready -q || { echo "PostgreSQL 15/main does not accept connections" >&2; exit 1; }

psql_as_postgres() { PGOPTIONS=--client-min-messages=warning runuser -u postgres -- psql -v ON_ERROR_STOP=1 -q "$@"; }
psql_as_postgres -c "ALTER USER postgres PASSWORD 'postgres'"
psql_as_postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'" | grep -q 1 \
  || runuser -u postgres -- createdb "$DB"
psql_as_postgres -d "$DB" < DAL/Schema.sql
echo "database $DB is ready"
