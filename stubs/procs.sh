#!/bin/bash
# Stand-in for the outside programs that part.exe ends: starts one long-running
# copy of `sleep` per name given (a name may repeat), so Mono sees a process of
# that name. Usage: bash stubs/procs.sh NAME... ; prints "PID NAME" per process.
dir=$(mktemp -d)
for name in "$@"; do
  [ -e "$dir/$name" ] || cp "$(command -v sleep)" "$dir/$name"
  "$dir/$name" 3600 >/dev/null 2>&1 &
  echo "$! $name"
done
