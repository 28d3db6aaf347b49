#!/bin/bash
# ./run.sh start|stop|test: the site on http://127.0.0.1:8080, reCAPTCHA's stand-in on 127.0.0.1:8081 (README.md)
set -e
cd "$(dirname "$0")"
run=$PWD/.run site=$PWD/src
start() {
    dotnet build src -nologo -v q
    mkdir -p "$run" src/App_Data/Mail
    python3 stubs/siteverify.py 8081 &> "$run/siteverify.log" & echo $! > "$run/siteverify.pid"
    fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &> "$run/fastcgi.log" & echo $! > "$run/fastcgi.pid"
    echo "daemon off; pid $run/nginx.pid; error_log $run/nginx.log; events {}
    http { access_log off; client_body_temp_path $run; fastcgi_temp_path $run; server { listen 127.0.0.1:8080; root $site;
    location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ''; fastcgi_pass 127.0.0.1:9000;
    fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } } }" > "$run/nginx.conf"
    nginx -c "$run/nginx.conf" &
    curl -sfo /dev/null --retry 120 --retry-all-errors --retry-delay 1 127.0.0.1:8080
}
stop() { for pid in "$run"/*.pid; do kill "$(cat "$pid")" || :; rm -f "$pid"; done; }
case $1 in
    start|stop) $1 ;;
    test) rm -rf src/App_Data; start; python3 tests/test_site.py && rc=0 || rc=$?; stop; exit $rc ;;
esac
