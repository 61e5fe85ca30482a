/*
 * Fetches the sidebar balance figures from DashboardDL and returns them unchanged, letting any
 * data-layer exception reach the caller.
 */
using System;
using System.Collections.Generic;
using BOL;
using DAL;

namespace BLL
{
    public class DashboardBL
    {
        public List<Dashboard> GetSidebarBalanceInfo()
        {
            List<Dashboard> lst = new List<Dashboard>();

            try
            {
                lst = DashboardDL.GetSidebarBalanceInfo();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }
    }
}
