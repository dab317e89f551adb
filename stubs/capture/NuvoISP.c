/* Stand-in for the board maker's capture/NuvoISP.dll, which opens the updater for the main
 * controller's firmware. The device and its updater can't be had here; gcc builds this into a
 * shared library of that name. */
#include <stdio.h>

void ShowNUCUpdated(void)
{
    printf("NuvoISP.dll stand-in: ShowNUCUpdated, the main controller's firmware updater, was called\n");
    fflush(stdout);
}
