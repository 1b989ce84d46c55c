#!/bin/bash
# Builds the site and serves it on http://127.0.0.1:$PORT/ (default 8080) until stopped;
# with "test", runs the tests against it instead, then stops it.
cd "$(dirname "$0")"
P=${PORT:-8080}
dotnet build src -v q || exit 1
mkdir -p src/Scripts && cp /usr/share/javascript/jquery/jquery.min.js src/Scripts/
d=$(mktemp -d)
cat > $d/nginx.conf <<END
daemon off; pid $d/pid; error_log $d/error.log;
events {}
http { access_log off; server { listen 127.0.0.1:$P; root $PWD/src; location / {
  fastcgi_pass 127.0.0.1:$((P + 1)); include /etc/nginx/fastcgi.conf; fastcgi_param PATH_INFO ""; } } }
END
fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:$((P + 1)) & f=$!
nginx -c $d/nginx.conf & n=$!
trap 'kill $f $n; wait' EXIT
if [ "$1" = test ]; then
  for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:$P/ && break; sleep 2; done
  SITE_URL=http://127.0.0.1:$P/ dotnet test tests
  exit
fi
echo "Open http://127.0.0.1:$P/"
wait
