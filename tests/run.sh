#!/usr/bin/env bash
# Builds Program and the engine stand-in, then runs both calls against a local HTTP server.
cd "$(dirname "$0")/.."
dotnet build src -o bin -nologo -v q || exit 1
mkdir -p stubs/bin
mcs -t:library -out:stubs/bin/mono-webkit.dll -r:System.Windows.Forms -r:Mono.WebBrowser -nowarn:67 stubs/WebBrowser.cs || exit 1
export MONO_PATH=stubs/bin MONO_BROWSER_ENGINE=webkit
log=$(mktemp) url=http://127.0.0.1:18089 mac='\([0-9A-F]\{12\}\)\{0,1\}' pass=0 fail=0
python3 -u -m http.server 18089 --bind 127.0.0.1 >>$log 2>&1 &
trap "kill $!" EXIT
until grep -q Serving $log; do kill -0 $! || exit 1; sleep 0.2; done

# run ARGS...: empties the server log, runs; sets out and rc
run() { : >$log; out=$(timeout 30 "$@"); rc=$?; }
# got PATH: the server received a GET of PATH (a pattern)
got() { grep -q "\"GET $1 HTTP" $log; }
# none: exit 0, nothing printed, nothing received
none() { [ $rc = 0 ] && [ -z "$out" ] && ! grep -q GET $log; }
# ok NAME: counts the check just before it
ok() {
    if [ $? = 0 ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1 (rc=$rc, out=$out)"; cat $log; fi
}

run env LC_ALL=de_DE.UTF-8 mono bin/Program.exe "$url/report?app=1"
[ $rc = 0 ] && got "/report?app=1&mac=$mac&country=DE"; ok "report call"

run env LC_ALL=C.UTF-8 mono bin/Program.exe "$url/report?app=1"
got "/report?app=1&mac=$mac&country="; ok "culture name without a hyphen is sent whole"

run mono bin/Program.exe
none; ok "no argument"

q="&category=MainApp&action=Automatic&label=build42"
run xvfb-run -a mono bin/Program.exe analytics "$url/collect?v=1" build42
p=$(sed -n 's/.*"GET \(.*\) HTTP.*/\1/p' $log)
[ $rc = 0 ] && got "/collect?v=1&MAC=$mac$q" &&
    [ "$out" = "Document completed on $url$p"$'\n'"Sleep 2 seconds" ]; ok "analytics call"

run xvfb-run -a mono bin/Program.exe analytics "$url/collect?v=1"
none; ok "analytics call without label"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
