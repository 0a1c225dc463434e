namespace Prisavex.Ralnevio.App.HY
{
    /// <summary>
    /// Static hub that lets the scan and send sides signal each other; all state and subscribers
    /// are process-wide.
    /// </summary>
    public class SmToTaiZhang
    {
        public delegate void SM();
        private static bool m_Send = false;
        public delegate void Send();
        private static bool m_scanFinished=false;
        private static event SM m_onFinishedChange;
        public static event SM OnFinishedChange
        {
            add { m_onFinishedChange += value; }
            remove { m_onFinishedChange -= value; }
        }
        public static bool ScanFinished
        {
            set
            {
                if (m_scanFinished != value)
                {
                    // The new value is stored before the handler runs, so a subscriber reading
                    // ScanFinished sees the new value; with no subscriber nothing is called.
                    m_scanFinished = value;
                    SM handler = m_onFinishedChange;
                    if (handler != null)
                        handler();
                }
            }
            get
            {
                return m_scanFinished;
            }
        }
        private static event Send m_afterSend;
        public static event Send AfterSend
        {
            add { m_afterSend += value; }
            remove { m_afterSend -= value; }
        }

        public static bool IsSend
        {
            set
            {
                if (m_Send != value)
                {
                    // Same order as ScanFinished: the handler sees the new IsSend, and with no
                    // subscriber nothing is called.
                    m_Send = value;
                    Send handler = m_afterSend;
                    if (handler != null)
                        handler();
                }
            }
            get
            {
                return m_Send;
            }
        }
    }
}
