#!/bin/sh
# Builds, then runs SunPopup.exe as it is used: in a fresh game folder, started from elsewhere,
# reading its message boxes (the user32 stand-in's lines) from standard error.
cd "$(dirname "$0")/.." && sh build.sh >/dev/null || exit 1
out=$PWD/out base=$(mktemp -d) pass=0 fail=0
check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
folder() { d=$(mktemp -d -p "$base"); cp "$out/SunPopup.exe" "$out/libuser32.so" "$d/"; }
cd /tmp

folder
mono "$d/SunPopup.exe" 2>"$d/err"
check "missing game: message, no save slot made" \
  'grep -q "找不到 GAME_原版.EXE" "$d/err" && ! ls "$d"/GDATA* >/dev/null 2>&1'

folder
echo x > "$d/GAME_原版.EXE"; echo old > "$d/GDATA3.000"
mono "$d/SunPopup.exe" 2>"$d/err"
check "game that can't start: message; slots 1-9 made, existing one kept" \
  'grep -q 启动游戏失败 "$d/err" && [ "$(ls "$d"/GDATA?.000 | wc -l)" = 9 ] && [ "$(cat "$d/GDATA3.000")" = old ]'

folder
cp -p "$out/GAME_原版.EXE" "$d/"
{ sleep 1; echo save 1; sleep 5; echo save 1; sleep 1.5; echo save 12; sleep 1.5
  rm "$d/GDATA5.000"; sleep 1.5; echo quit; } | timeout 30 mono "$d/SunPopup.exe" 2>"$d/err"; rc=$?
check "game: one message per save after the baseline; ends with the game" \
  '[ $rc = 0 ] && [ "$(grep -c 存档成功 "$d/err")" = 3 ]'

rm -rf "$base"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
