/* Stand-in for the phone's coredll.dll (Windows CE system library), built into libcoredll.so.
   Only SystemParametersInfo is called, by Utils/Platform.cs, to read the platform type: it answers
   "PocketPC", or the value of the environment variable PLATFORM_TYPE (e.g. "SmartPhone"). */
#include <stdlib.h>
#include <string.h>

#define SPI_GETPLATFORMTYPE 257

int SystemParametersInfo(unsigned int action, unsigned int size, char *buffer, unsigned int winIni)
{
  const char *type = getenv("PLATFORM_TYPE");

  (void)winIni;
  if (action != SPI_GETPLATFORMTYPE || buffer == NULL || size == 0)
  {
    return 0;
  }
  if (type == NULL || *type == '\0')
  {
    type = "PocketPC";
  }
  strncpy(buffer, type, size - 1);
  buffer[size - 1] = '\0';
  return 1;
}
