#!/bin/sh
# Stand-in for the installed program Console.exe (the WPF console, which does not run under Mono):
# BurnHost installs this file as bin\Console.exe; each start is noted in started.log beside it.
date >> "$(dirname "$0")/started.log"
