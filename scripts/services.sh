# Shared by scripts/start, scripts/stop and scripts/test (sourced, not run): builds the site and
# starts or stops its services on loopback. RUN is the folder of one run's data, logs and pids.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
RUN=${RUN:-$ROOT/.run}
# TDS_PORT is the one src/Web.config's ConnectionString names; Mono's System.Web.Mail sends to port 25
WEB_PORT=8080 DB_PORT=3307 TDS_PORT=1433 MAIL_PORT=25 FCGI_PORT=9080 PAY_PORT=8093 COLLECT_PORT=8094
MAIL_DIR=$RUN/mail
export MARIADB_CS="Server=127.0.0.1;Port=$DB_PORT;Database=dranovio;User ID=dranovio;Password=dranovio;"
export TDS_PORT MAIL_DIR

build() {
    dotnet build "$ROOT/DranoVio.csproj" -nologo -v q &&
        dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -nologo -v q -o "$ROOT/.run/bin/SqlServer"
}

# run NAME COMMAND...: starts COMMAND in the background, logging to $RUN/log/NAME.log
run() {
    local name=$1; shift
    nohup "$@" </dev/null >"$RUN/log/$name.log" 2>&1 &
    echo $! >"$RUN/pids/$name"
}

wait_port() {
    for _ in $(seq 1 120); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "port $1 did not open; see $RUN/log/" >&2
    return 1
}

port_free() {
    if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then
        echo "port $1 is already in use (a running site? bash scripts/stop)" >&2
        return 1
    fi
}

start_mariadb() {
    local data=$RUN/mariadb sock=$RUN/mariadb.sock
    local opts=(--no-defaults --datadir="$data" --user="$(id -un)" --lower-case-table-names=1
        --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci --sql-mode=NO_ENGINE_SUBSTITUTION)
    [ -f "$data/.loaded" ] || rm -rf "$data"
    local new=; [ -d "$data" ] || new=1
    if [ -n "$new" ]; then
        mariadb-install-db "${opts[@]}" --skip-test-db >"$RUN/log/mariadb-install.log" 2>&1 || return 1
    fi
    run mariadb mariadbd "${opts[@]}" --bind-address=127.0.0.1 --port="$DB_PORT" --socket="$sock" \
        --pid-file="$RUN/mariadb.pid" --log-error="$RUN/log/mariadb.err"
    wait_port "$DB_PORT" || return 1
    if [ -n "$new" ]; then
        mariadb --socket="$sock" -uroot -e "CREATE DATABASE dranovio CHARACTER SET utf8mb4;
            CREATE USER dranovio@'127.0.0.1' IDENTIFIED BY 'dranovio'; GRANT ALL ON *.* TO dranovio@'127.0.0.1';
            CREATE USER dranovio@localhost IDENTIFIED BY 'dranovio'; GRANT ALL ON *.* TO dranovio@localhost;" || return 1
        for f in $(ls "$ROOT"/db/*.sql 2>/dev/null | LC_ALL=C sort); do
            echo "loading $f"
            mariadb --socket="$sock" -uroot --default-character-set=utf8mb4 dranovio <"$f" || return 1
        done
        # the video server's folders (settings in bst_System_Parameter) go into this run's folder, empty with the new data
        rm -rf "$RUN/fms"
        mariadb --socket="$sock" -uroot dranovio -e "UPDATE bst_System_Parameter SET VideoRecordPath='$RUN/fms/record/', VideoRoomPath='$RUN/fms/room/'" || return 1
        touch "$data/.loaded"
    fi
}

start_services() {
    mkdir -p "$RUN/log" "$RUN/pids" "$MAIL_DIR" "$RUN/nginx"
    for p in "$WEB_PORT" 80 "$DB_PORT" "$TDS_PORT" "$MAIL_PORT" "$FCGI_PORT" "$PAY_PORT" "$COLLECT_PORT"; do port_free "$p" || return 1; done
    start_mariadb || return 1
    run sqlserver dotnet "$ROOT/.run/bin/SqlServer/SqlServer.dll"
    run mailsink python3 "$ROOT/stubs/MailSink/mailsink.py" "$MAIL_DIR" "$MAIL_PORT"
    run paygate python3 "$ROOT/stubs/PayGate/paygate.py" "$PAY_PORT"   # Web.config's PayGateUrl names it
    MONO_IOMAP=all LANG=C.UTF-8 run fastcgi fastcgi-mono-server4 --applications=/:"$ROOT/src" \
        --socket=tcp:127.0.0.1:"$FCGI_PORT" --printlog --loglevels=Standard
    sed -e "s|@SRC@|$ROOT/src|g" -e "s|@RUN@|$RUN|g" -e "s|@WEB_PORT@|$WEB_PORT|g" -e "s|@ROOT@|$ROOT|g" \
        -e "s|@FCGI_PORT@|$FCGI_PORT|g" -e "s|@COLLECT_PORT@|$COLLECT_PORT|g" "$ROOT/scripts/nginx.conf" >"$RUN/nginx/nginx.conf"
    nginx -p "$RUN/nginx" -e "$RUN/log/nginx.err" -c "$RUN/nginx/nginx.conf" || return 1
    wait_port "$TDS_PORT" && wait_port "$MAIL_PORT" && wait_port "$PAY_PORT" && wait_port "$FCGI_PORT" && wait_port "$WEB_PORT" && wait_port 80 && wait_port "$COLLECT_PORT"
}

stop_services() {
    for f in "$RUN"/pids/*; do
        local pid; pid=$(cat "$f" 2>/dev/null) || continue
        kill "$pid" 2>/dev/null
        for _ in $(seq 1 40); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
        rm -f "$f"
    done
}
