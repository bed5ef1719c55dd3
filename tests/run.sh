#!/usr/bin/env bash
# Builds the launcher, lays it and stubs/ into a fresh folder as an install, and tests its three jobs with mono.
cd "$(dirname "$0")/.." && dotnet build src -v q >/dev/null || exit 1
d=$(mktemp -d) && trap 'rm -rf "$d"' EXIT && cp -r src/bin/Debug/net48/. stubs/. "$d" || exit 1
pass=0 fail=0
check() { if [ "$2" = "$3" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: got [$2], want [$3]"; fi; }

out=$(mono "$d/Launcher.exe" a 'b c' 'd"e' 'f\"g' 'k\\"l' '' 'm n\' h); rc=$?
check start "$rc $out" "0 ['a', 'b c', 'd\"e', 'f\\\\\"g', 'k\\\\\\\\\"l', '', 'm n\\\\', 'h'] 1 $d/app"

mono "$d/Launcher.exe" --quit >"$d/quit"; rc=$?
check quit "$rc $(cat "$d/quit")" "0 ['--quit'] 1 $d/app"

rm -r "$d/app"
timeout 60 xvfb-run -a bash -c 'mono "$1" & xdotool search --sync --name "QRT Downloader" key --window %1 Return 2>/dev/null
wait $!' _ "$d/Launcher.exe"; rc=$?
check incomplete-install "$rc" 1

echo "$pass passed, $fail failed"
((fail == 0))
