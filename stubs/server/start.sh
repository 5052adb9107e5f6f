#!/bin/sh
# Stands in for the TELREBEX client's backend (a server on an Oracle schema, not available here): installs PostgreSQL 15 + orafce if missing, starts the cluster,
# recreates database "freight" from schema.sql, builds the server and starts it in the background, then waits until it answers.
# Run as root on Debian.  Settings: URL (default http://127.0.0.1:8099), KEEP_DB=1 keeps the existing database.
set -eu
cd "$(dirname "$0")"
URL="${URL:-http://127.0.0.1:8099}"
DBPASS="${DBPASS:-freight}"

if [ ! -x /usr/lib/postgresql/15/bin/postgres ] || [ ! -f /usr/share/postgresql/15/extension/orafce.control ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql-15 postgresql-15-orafce
fi
# a TrueType font with Chinese glyphs for the PDF labels (optional)
if ! ls /usr/share/fonts/truetype/droid/DroidSansFallbackFull.ttf >/dev/null 2>&1; then
  DEBIAN_FRONTEND=noninteractive apt-get install -y fonts-droid-fallback >/dev/null 2>&1 || true
fi
pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main
pg_ctlcluster 15 main start 2>/dev/null || true
until su postgres -c "psql -qAtc 'select 1'" >/dev/null 2>&1; do sleep 1; done

if [ "${KEEP_DB:-0}" != 1 ] || ! su postgres -c "psql -qAt -d freight -c 'select 1'" >/dev/null 2>&1; then
  # stop an earlier server that still holds the database
  [ -f /tmp/stub-server.pid ] && kill "$(cat /tmp/stub-server.pid)" 2>/dev/null && sleep 1 || true
  su postgres -c "psql -q -v ON_ERROR_STOP=1" <<SQL
DROP DATABASE IF EXISTS freight WITH (FORCE);
DO \$\$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'freight') THEN CREATE ROLE freight LOGIN; END IF; END \$\$;
ALTER ROLE freight PASSWORD '$DBPASS';
CREATE DATABASE freight OWNER freight;
SQL
  su postgres -c "psql -q -v ON_ERROR_STOP=1 -d freight -c 'CREATE EXTENSION IF NOT EXISTS orafce'"
  su postgres -c "psql -q -v ON_ERROR_STOP=1 -d freight" < schema.sql
  su postgres -c "psql -q -d freight -c 'GRANT ALL ON ALL TABLES IN SCHEMA public TO freight; GRANT ALL ON ALL SEQUENCES IN SCHEMA public TO freight'"
fi

[ -f /tmp/stub-server.pid ] && kill "$(cat /tmp/stub-server.pid)" 2>/dev/null && sleep 1 || true
dotnet build -c Release -o /tmp/stub-server-bin StubServer.csproj >/tmp/stub-server-build.log 2>&1 || { cat /tmp/stub-server-build.log; exit 1; }
nohup dotnet /tmp/stub-server-bin/StubServer.dll --urls "$URL" \
  --ConnectionStrings:Freight="Host=127.0.0.1;Port=5432;Database=freight;Username=freight;Password=$DBPASS" >/tmp/stub-server.log 2>&1 &
echo $! > /tmp/stub-server.pid
for i in $(seq 1 60); do
  if curl -s -X POST "$URL/data" >/dev/null 2>&1; then echo "stub server on $URL (pid $(cat /tmp/stub-server.pid), log /tmp/stub-server.log)"; exit 0; fi
  sleep 1
done
echo "stub server did not answer; see /tmp/stub-server.log" >&2; exit 1
