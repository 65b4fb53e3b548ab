#!/usr/bin/env bash
# Tries the updater on the sample program: builds it, copies it into FOLDER (made from a fresh
# copy of stubs/install when it does not exist yet), serves stubs/server on 127.0.0.1:PORT with
# python3's http.server and runs `mono AutoUpdater.exe http://127.0.0.1:PORT/SampleApp.application TYPE`
# there. Usage: DISPLAY=:N stubs/run-sample.sh [TYPE] [FOLDER]; PORT defaults to 8765.
set -e
cd "$(dirname "$0")/.."
type=${1:-1}
dir=${2:-$(mktemp -d)}
port=${PORT:-8765}
dotnet build -c Release -nologo -v q src/AutoUpdater/AutoUpdater/AutoUpdater.csproj >/dev/null
[ -d "$dir" ] && [ -n "$(ls -A "$dir")" ] || cp -r stubs/install/. "$dir"
cp src/AutoUpdater/AutoUpdater/bin/Release/net48/* "$dir"
python3 -m http.server "$port" --bind 127.0.0.1 --directory stubs/server >"$dir/server.log" 2>&1 &
server=$!
trap 'kill $server' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
echo "sample in $dir"
cd "$dir"
set +e
mono AutoUpdater.exe "http://127.0.0.1:$port/SampleApp.application" "$type"
rc=$?
sleep 1
cat SampleApp.log 2>/dev/null
exit $rc
