/*
 * Stand-in for the bandwidth-control driver library RtBWCtrl.dll, built with gcc as
 * libRtBWCtrl.so beside the test assemblies so that Mono finds it. It holds only the entry
 * points that code running here calls: the two switches BasicSetting's setters hand to the
 * driver, kept as the driver would keep them. A C# bool arrives as a 4-byte BOOL.
 */
static int isWebRecognized;
static int isRxHighPriority;

void DllenWebRecognized(int enabled)
{
    isWebRecognized = enabled;
}

void DllenRxHighPriority(int enabled)
{
    isRxHighPriority = enabled;
}
