/* Plain stand-in for Taskbarlib.dll, the Windows taskbar helper that the widget calls to turn the
   address band of the taskbar off. There is no Windows taskbar here, so it does nothing. */
int ActivateAddressBand(void)
{
    return 0;
}
