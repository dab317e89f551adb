#!/bin/sh
# Stand-in for the board maker's "reset NUC.bat", which resets the main controller. The device and
# its tools can't be had here.
echo "reset NUC.bat stand-in: resets the main controller"
