#!/usr/bin/env bash
# Stops what start.sh started in $RUN.
RUN=${RUN:-/tmp/praktikum}
kill "$(cat "$RUN/mono.pid")"
nginx -c "$RUN/nginx.conf" -s stop 2> /dev/null
as=; [ "$(id -u)" = 0 ] && as="runuser -u postgres --"
$as /usr/lib/postgresql/15/bin/pg_ctl -D "$RUN/pg" stop > /dev/null
