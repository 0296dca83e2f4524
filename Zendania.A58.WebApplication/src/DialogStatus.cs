/*
 * Dialog flags that combine bitwise; both dialogs together give 3.
 */
using System;

namespace Zendania.A58.WebApplication
{
    [Flags]
    public enum DialogStatus
    {
        None = 0,
        MailImportDialog = 1,
        InvoicingSendConfirmationDialog = 2,
    }
}
