#!/usr/bin/env bash
# ./run.sh       builds and serves the site on http://127.0.0.1:8080/ until stopped (Ctrl-C)
# ./run.sh test  builds, starts the same on a fresh database, runs the tests under tests/, stops and exits with their status
set -u
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=$ROOT/run
PG_BIN=/usr/lib/postgresql/15/bin
PG_PORT=${PG_PORT:-5433}
export LANG=C.UTF-8
mkdir -p "$RUN/nginx-tmp"
dotnet build ProjectMonitor.csproj -nologo -v q || exit 1
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o "$RUN/sqlserver" || exit 1

as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
pids=()
stop() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null; done
    wait 2>/dev/null
    as_postgres "$PG_BIN/pg_ctl" -D "$RUN/pg/data" -m fast stop >/dev/null 2>&1
}
trap stop EXIT
trap 'exit 130' INT TERM
wait_port() {
    for _ in $(seq 1 120); do (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done
    echo "run.sh: nothing listens on port $1" >&2; exit 1
}

# PostgreSQL: a cluster of the run folder, on a socket there
if [ ! -d "$RUN/pg/data" ]; then
    mkdir -p "$RUN/pg"; [ "$(id -u)" = 0 ] && chown postgres "$RUN/pg"
    as_postgres "$PG_BIN/initdb" -D "$RUN/pg/data" -A trust -U postgres >/dev/null || exit 1
fi
as_postgres "$PG_BIN/pg_ctl" -D "$RUN/pg/data" -l "$RUN/pg/log" -w -o "-p $PG_PORT -k $RUN/pg -c listen_addresses=''" start >/dev/null || exit 1
psql() { "$PG_BIN/psql" -h "$RUN/pg" -p "$PG_PORT" -U postgres -qtA "$@"; }
[ "${1:-}" = test ] && psql -c "drop database if exists project_monitor" postgres
[ -n "$(psql -c "select 1 from pg_database where datname='project_monitor'" postgres)" ] || psql -c "create database project_monitor" postgres || exit 1

# the SQL Server stand-in, which loads the schema file into an empty database
SQLSTANDIN_PORT=1433 SQLSTANDIN_PG="Host=$RUN/pg;Port=$PG_PORT;Username=postgres;Database=project_monitor" SQLSTANDIN_SCHEMA=$ROOT/src/App_Data/Project_monitor.sql \
    dotnet "$RUN/sqlserver/SqlServer.dll" >"$RUN/sqlserver.log" 2>&1 &
pids+=($!)
# mail: every message the site sends is printed to run/mail.log
/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 >"$RUN/mail.log" 2>&1 &
pids+=($!)
fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:9000 /logfile="$RUN/fastcgi.log" >"$RUN/fastcgi.out" 2>&1 &
pids+=($!)
nginx -p "$ROOT/" -c "$ROOT/conf/nginx.conf" -e "$RUN/nginx-error.log" &
pids+=($!)
wait_port 1433; wait_port 2525; wait_port 9000; wait_port 8080

if [ "${1:-}" = test ]; then
    MAIL_LOG=$RUN/mail.log dotnet test tests/ProjectMonitor.Tests.csproj -nologo
    exit $?
fi
echo "Project Monitor: http://127.0.0.1:8080/ (Ctrl-C stops it)"
wait
