#!/usr/bin/env bash
# Builds the solution, starts the local services the tests need, runs every
# tests/*.Tests assembly with xunit.runner.console under mono and ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build BackEnd.sln -v q -nologo -clp:ErrorsOnly || exit 1
[ -x .s3rver/node_modules/.bin/s3rver ] || npm install --prefix .s3rver s3rver@3.7.1 --no-audit --no-fund --silent >/dev/null || exit 1
# The services and tests run in a network namespace of their own where one can be made (as root, iproute2): there
# the machine name, under which the WCF services listen and are called, is the loopback address alone. On the
# machine's outer address Mono's net.tcp service now and then leaves a new session's preamble unread.
[ -n "${IN_TEST_NETNS:-}" ] || ip netns del backend-tests 2>/dev/null
if [ -z "${IN_TEST_NETNS:-}" ] && ip netns add backend-tests 2>/dev/null; then
  ip netns exec backend-tests ip link set lo up
  # Where a mount namespace can be made too, the folders the programs keep their state in (SelsaRen's and garsavan's
  # data, /tmp) are empty ones of the run's own: runs on this machine's own folders failed where runs on empty ones
  # passed (files of earlier runs). /tmp only where the checkout does not lie under it.
  dirs="/usr/share/SelsaRen /garsavan.service"; case "$PWD/" in /tmp/*) ;; *) dirs="$dirs /tmp" ;; esac
  iso="for d in $dirs; do mkdir -p \$d && mount -t tmpfs tmpfs \$d; done; exec bash \"\$0\""
  if unshare -m true 2>/dev/null; then
    IN_TEST_NETNS=1 ip netns exec backend-tests unshare -m bash -c "$iso" "$0"; rc=$?
  else
    IN_TEST_NETNS=1 ip netns exec backend-tests bash "$0"; rc=$?
  fi
  ip netns del backend-tests; exit $rc
fi
RUN="$PWD/.run"; rm -rf "$RUN"; mkdir -p "$RUN"
PIDS=()
trap 'for p in "${PIDS[@]:-}"; do [ -n "$p" ] && kill "$p" 2>/dev/null; done' EXIT

# The SQL Server stand-in (stubs/SqlServer) on 127.0.0.1, with its data under .run/
# (the default port 1433, so that the instance is reached under the machine name too)
# (a function: an assembly run again gets both with empty data, see below)
export SQLSTANDIN_PORT=${SQLSTANDIN_PORT:-1433}
start_sql_and_s3() {
  rm -rf "$RUN/sqlserver" "$RUN/s3"
  mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe --port "$SQLSTANDIN_PORT" --data "$RUN/sqlserver" \
    --login sa --password 'StandIn#2026' >> "$RUN/sqlserver.log" 2>&1 &
  SQL_PID=$!
  for i in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$SQLSTANDIN_PORT") 2>/dev/null && break; sleep 0.2; done
  # A local S3 server (the npm package s3rver) for the backups kept in Amazon S3.
  "$RUN/../.s3rver/node_modules/.bin/s3rver" -d "$RUN/s3" -a 127.0.0.1 -p 4568 --configure-bucket backups --silent \
    >> "$RUN/s3rver.log" 2>&1 &
  S3_PID=$!
  PIDS+=($SQL_PID $S3_PID)
}
start_sql_and_s3

# An SMTP sink for the e-mail jobs (017's EmailClient sends to port 25): it answers each command
# and writes each message it takes to .run/smtp.log (plain socketserver, as Python 3.12 has no smtpd).
python3 - 127.0.0.1 25 > "$RUN/smtp.log" 2>&1 <<'PY' &
import socketserver, sys
class Sink(socketserver.StreamRequestHandler):
    def handle(self):
        say = lambda reply: self.wfile.write(reply.encode() + b"\r\n")
        say("220 SMTP sink")
        data = False
        for line in self.rfile:
            if data:
                data = line != b".\r\n"
                if data: sys.stdout.write(line.decode("latin-1"))
                else: say("250 OK"); sys.stdout.flush()
            elif line[:4].upper() == b"DATA": data = True; say("354 End data with <CR><LF>.<CR><LF>")
            elif line[:4].upper() == b"QUIT": say("221 Bye"); return
            else: say("250 OK")
socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer((sys.argv[1], int(sys.argv[2])), Sink).serve_forever()
PY
PIDS+=($!)

export AWS_ENDPOINT_URL_S3=http://127.0.0.1:4568

PKGS=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
RUNNER="$PKGS/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
# The test projects are the solution's tests/*.Tests projects (or those named in TESTS); the runner gets a display.
for name in ${TESTS:-$(grep -o 'tests\\[A-Za-z.]*\.Tests\\' BackEnd.sln | cut -d'\' -f2)}; do
  # (by its full path: the pkill below must not end another checkout's runner)
  dll="$PWD/tests/$name/bin/Debug/net48/$name.dll"
  tmp="$RUN/tmp/$name"
  # Mono's Windows Forms now and then crash; a test class that meets it fails, often with the classes after it (the
  # console's window thread waits). So the classes with a failed test are run again, up to twice, by themselves (all
  # of them where a run gave no result within the time); a test's last run counts. Services its tests started under mono-service (their lock files, in
  # the assembly's own temp folder, hold the pid) end with each run. Each assembly has a home folder of its own too:
  # Mono's dialogs keep their state there (a file dialog opens in the last folder of an earlier run).
  args=${XUNIT_ARGS:-}
  for try in 1 2 3; do
    xml="$RUN/$name.$try.xml"
    rm -rf "$tmp" "$xml"; mkdir -p "$tmp/home"
    HOME="$tmp/home" TMPDIR="$tmp" timeout -k 10 600 xvfb-run -a mono "$RUNNER" "$dll" -noshadow -nologo -xml "$xml" $args &
    run=$!
    # The runner writes its result file when the tests are done; a process that does not end within 30 s after
    # that (Mono's timer thread now and then hangs its exit) is ended. The result file tells the failures.
    while kill -0 $run 2>/dev/null && [ ! -f "$xml" ]; do sleep 1; done
    for i in $(seq 30); do kill -0 $run 2>/dev/null && sleep 1; done
    pkill -f -- "xunit.console.exe $dll"; wait $run
    find "$tmp" -name '*.lock' -exec sh -c 'kill $(cat "$1") 2>/dev/null' _ {} \;
    again=$(python3 - "$xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try: root = ET.parse(sys.argv[1]).getroot()
except Exception: sys.exit(print("all"))
if any(int(a.get("errors", 0)) for a in root.iter("assembly")): sys.exit(print("all"))
print(" ".join(sorted({"-class " + t.get("type") for t in root.iter("test") if t.get("result") == "Fail"})))
PY
)
    rc=1; [ -z "$again" ] && rc=0
    [ $rc -eq 0 ] && break
    [ "$again" != all ] && args="$again"
    [ $try != 3 ] && echo "$name: failed or no result within 600 s; run again ($args), with the SQL and S3 stand-ins' data empty" &&
      { kill $SQL_PID $S3_PID; wait $SQL_PID $S3_PID 2>/dev/null; start_sql_and_s3
        # Mono's net.tcp listeners can't bind a port that still has connections in TIME-WAIT (up to 60 s).
        for i in $(seq 90); do ss -Htan state time-wait '( sport >= :8086 and sport <= :8088 )' | grep -q . || break; sleep 1; done; }
  done
  [ $rc -eq 0 ] || status=1
done
python3 - "$RUN" <<'PY'
import glob, sys, xml.etree.ElementTree as ET
# each test's last result (the runs of an assembly in order), and the errors outside tests of each one's last run
results, errors = {}, {}
for x in sorted(glob.glob(sys.argv[1] + "/*.xml"), key=lambda x: int(x.rsplit(".", 2)[1])):
    for a in ET.parse(x).getroot().iter("assembly"):
        errors[a.get("name")] = int(a.get("errors", 0))
        for t in a.iter("test"):
            results[t.get("name")] = t.get("result")
p = sum(r == "Pass" for r in results.values())
print("%d passed, %d failed" % (p, sum(r == "Fail" for r in results.values()) + sum(errors.values())))
PY
exit $status
