# Sourced by test.sh and example.sh: installs what is missing (Mono, PostgreSQL and the Debian
# packages named as arguments for the commands before them, e.g. "xvfb-run xvfb") and starts
# PostgreSQL on 127.0.0.1, user postgres with password postgres.
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v pg_ctlcluster >/dev/null || need+=(postgresql)
while [ $# -ge 2 ]; do
    command -v "$1" >/dev/null || need+=("$2")
    shift 2
done
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi

cluster=$(pg_lsclusters -h | awk 'NR==1 {print $1" "$2}')
# A server that was not shut down (the machine stopped under it) leaves its socket lock, which
# keeps a new server from starting when another process has taken the pid written in it.
if pg_lsclusters -h | awk 'NR==1 {exit $4 != "down"}'; then
    rm -f /var/run/postgresql/.s.PGSQL.*
    pg_ctlcluster $cluster start
fi
su postgres -c "psql -q -c \"alter user postgres password 'postgres'\""
