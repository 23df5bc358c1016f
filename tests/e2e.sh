#!/usr/bin/env bash
# End-to-end tests: starts the site on a fresh database (start.sh), drives it over HTTP with curl,
# one cookie jar per user, and stops all that it started.
cd "$(dirname "$0")/.."
export RUN=/tmp/praktikum-test PATH=/usr/lib/postgresql/15/bin:$PATH
rm -rf "$RUN"
stop() {
    kill "$(cat "$RUN/mono.pid")"
    nginx -c "$RUN/nginx.conf" -s stop 2> /dev/null
    runuser -u postgres -- pg_ctl -D "$RUN/pg" stop > /dev/null
}
trap stop EXIT
./start.sh > /dev/null || exit 1
site=http://127.0.0.1:8080
passed=0 failed=0

# go USER PATH [curl arguments]: the page's body and then the address it ended on, in $page
go() {
    page=$(curl -s -L -b "$RUN/$1" -c "$RUN/$1" -w '\n%{url_effective}' "${@:3}" "$site$2")
}
# check NAME TEXT: the last page holds TEXT
check() {
    if [[ $page == *"$2"* ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $1"; fi
}
# refuse NAME TEXT: the last page lacks TEXT
refuse() {
    if [[ $page != *"$2"* ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $1"; fi
}

for i in $(seq 60); do curl -sf -o /dev/null "$site/Account/Login" && break; sleep 2; done

# Sign-in
go admin /Account/Login -d username=admin -d password=wrong
check "a wrong password is refused" "Неверное имя пользователя или пароль"
go admin /Account/Login -d username=admin -d password=admin
check "the teacher lands on the dashboard" "$site/Admin/Dashboard"
go student /Account/Login -d username=student -d password=student
check "the student lands on the works" "Лабораторные работы"
go nobody /Admin/Jobs
check "a signed-out visitor is sent to sign in" "$site/Account/Login?ReturnUrl"
go student /Admin/Marks
check "a student is kept out of Admin pages" "$site/Account/Login?ReturnUrl"

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
