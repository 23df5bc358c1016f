#!/usr/bin/env bash
# Builds Praktikum and starts it on 127.0.0.1: PostgreSQL (in place of SQL Server) on port 5433,
# fastcgi-mono-server4 behind nginx (in place of IIS) on port 8080. Its state and logs live in $RUN.
set -e
cd "$(dirname "$0")"
RUN=${RUN:-/tmp/praktikum}
export PATH=/usr/lib/postgresql/15/bin:$PATH
dotnet build src -nologo -v q
mkdir -p "$RUN/pg" && chmod 755 "$RUN"
as=; [ "$(id -u)" = 0 ] && as="runuser -u postgres --" && chown postgres "$RUN" "$RUN/pg"
[ -f "$RUN/pg/PG_VERSION" ] || $as initdb -A trust -U postgres -D "$RUN/pg" > /dev/null
$as pg_ctl -D "$RUN/pg" -l "$RUN/pg.log" -o "-h 127.0.0.1 -p 5433 -k /tmp" -w start > /dev/null
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9001 > "$RUN/mono.log" 2>&1 &
echo $! > "$RUN/mono.pid"
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $PWD/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9001;
        }
    }
}
CONF
nginx -c "$RUN/nginx.conf"
echo "Praktikum: http://127.0.0.1:8080/"
