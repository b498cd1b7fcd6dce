#!/usr/bin/env bash
# Builds the solution, then runs the tests as root inside a network namespace of their own
# (unshare -n): a veth pair torro0/torro1 holds the test hosts 10.77.0.1, .7 and .10, so the
# printer scan probes only that /24 and no packet leaves the machine.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TorroDor.slnx
unshare -n bash -euc '
  ip link set lo up
  ip link add torro0 type veth peer name torro1
  ip addr add 10.77.0.1/24 dev torro0
  ip addr add 10.77.0.7/24 dev torro1
  ip addr add 10.77.0.10/24 dev torro1
  ip link set torro0 up
  ip link set torro1 up
  dotnet test tests/TorroDor.Tests --no-build
'
