/* Stand-in for the caller ID device's native library cid.dll (the device can't be had here).
   Its calls come from the file named by CID_CALLS: one call record a line, as the device hands them over. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static FILE *calls;
static char *line;
static size_t size;

const char *CidStart(void) {
   const char *name = getenv("CID_CALLS");
   if (name) calls = fopen(name, "r");
   return NULL;
}

const char *CidData(void) {
   if (!calls) return "";
   if (getline(&line, &size, calls) < 0) {
      clearerr(calls);
      return "";
   }
   line[strcspn(line, "\r\n")] = '\0';
   return line;
}
