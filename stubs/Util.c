/*
 * Stand-in for the suite's native Util.dll, which cannot be had here. The machine-type query
 * answers false: this is no white-logo machine. Built with gcc into a shared library named
 * exactly Util.dll.
 */
int JudgeIsWhiteLogoMachineType(void)
{
    return 0;
}
