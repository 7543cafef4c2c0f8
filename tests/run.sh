#!/bin/sh
# Builds the program and the device stand-in, runs the program on a calls file, checks CallId.txt.
set -e
dotnet build src/SolroLia -o bin
gcc -shared -fPIC -o bin/libcid.so stubs/cid.c
rm -f bin/CallId.txt
printf '1,01,+4930123456789,2026-12-11 09:05:07\n\n1,02,5551234,2026-12-11 23:59:00\n' > bin/calls.txt
CID_CALLS=bin/calls.txt MONO_IOMAP=all timeout 10 xvfb-run -a mono bin/SolroLia.exe || true
printf '01-202612110905070123456789\n02-202612112359005551234\n' > bin/expected.txt
if diff bin/expected.txt bin/CallId.txt; then
   echo "1 passed, 0 failed"
else
   echo "0 passed, 1 failed"
   exit 1
fi
