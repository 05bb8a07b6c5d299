#!/usr/bin/env bash
# Starts the stand-in for Gmail's IMAP server (Debian's dovecot-imapd with dovecot.conf beside
# this script) in the background on 127.0.0.1.
# Usage: start.sh PORT MAILDIR_FOLDER [RUN_FOLDER]
# Each address gets the maildir MAILDIR_FOLDER/<address>; the run folder (default
# MAILDIR_FOLDER/../dovecot-run) holds the filled config, state and log. Prints the PID, also
# written to RUN_FOLDER/dovecot.pid; it leads a process group of its own: stop it with: kill -- -PID
set -euo pipefail
port="$1"
mail="$(realpath -m "$2")"
root="$(realpath -m "${3:-$mail/../dovecot-run}")"
mkdir -p "$mail" "$root/run" "$root/state"
chown -R dovecot:dovecot "$mail"
sed -e "s|@PORT@|$port|g" -e "s|@ROOT@|$root|g" -e "s|@MAIL@|$mail|g" \
    "$(dirname "$0")/dovecot.conf" > "$root/dovecot.conf"
setsid dovecot -F -c "$root/dovecot.conf" </dev/null >>"$root/dovecot.log" 2>&1 &
echo $! > "$root/dovecot.pid"
echo $!
