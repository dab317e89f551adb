#!/bin/sh
# Stand-in for the board maker's 01.Burn_HW_FW_DESC.bat, which burns the capture controller's
# firmware. The device and its tools can't be had here.
echo "01.Burn_HW_FW_DESC.bat stand-in: burns the capture controller's firmware"
