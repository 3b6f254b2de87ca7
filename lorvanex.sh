#!/usr/bin/env bash
# Lorvanex: build, start, stop and test the site (nginx on http://localhost:8080/ in front of
# fastcgi-mono-server4). Usage: ./lorvanex.sh build|start|stop|test
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD

build() {
    dotnet build Lorvanex.sln -nologo -v q
}

# serve SITE (a site root) with its database, creating the database from the schema if absent
serve() {
    local site=$1
    stop
    mkdir -p run /tmp/lorvanex-nginx
    chmod 777 /tmp/lorvanex-nginx
    [ -f "$site/App_Data/lorvanex.db" ] || sqlite3 "$site/App_Data/lorvanex.db" < web/App_Data/schema.sql
    ln -sfn "$(cd "$site" && pwd)" run/site
    nohup fastcgi-mono-server4 /applications=/:"$ROOT/run/site/" /socket=tcp:127.0.0.1:9001 \
        > run/mono.log 2>&1 &
    echo $! > run/mono.pid
    nginx -p "$ROOT/" -c conf/nginx.conf
    for i in $(seq 1 60); do
        curl -sf -o /dev/null http://localhost:8080/Default.aspx && return 0
        sleep 1
    done
    echo "the site did not answer; see run/mono.log" >&2
    return 1
}

stop() {
    [ -f run/nginx.pid ] && nginx -p "$ROOT/" -c conf/nginx.conf -s stop 2>/dev/null || true
    if [ -f run/mono.pid ]; then kill "$(cat run/mono.pid)" 2>/dev/null || true; rm -f run/mono.pid; fi
    pkill -f "fastcgi-mono-server4.exe /applications=/:$ROOT/run/site/" 2>/dev/null || true
    sleep 1
}

case "${1:-}" in
    build) build ;;
    start) build; serve web; echo "Lorvanex: http://localhost:8080/" ;;
    stop) stop ;;
    test)
        build
        rm -rf run/test-site
        mkdir -p run
        cp -r web run/test-site
        rm -f run/test-site/App_Data/lorvanex.db
        serve run/test-site
        status=0
        dotnet test tests/Lorvanex.Tests.csproj --no-build -nologo --logger "console;verbosity=normal" || status=$?
        stop
        exit $status ;;
    *) echo "usage: $0 build|start|stop|test" >&2; exit 2 ;;
esac
