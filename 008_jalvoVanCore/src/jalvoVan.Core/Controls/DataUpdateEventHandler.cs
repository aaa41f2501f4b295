/*
 * Event delegate with the same shape as EventHandler: a sender plus plain EventArgs.
 */
using System;

namespace jalvoVan.Core.Controls
{
    public delegate void DataUpdateEventHandler(object sender, EventArgs e);
}
