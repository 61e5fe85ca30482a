using System.Collections.Generic;
using BOL;

namespace DAL
{
    public static class DashboardDL
    {
        /// <summary>
        /// For each currency, deposits minus withdrawals; transfers move money between accounts
        /// and leave the total as it is.
        /// </summary>
        public static List<Dashboard> GetSidebarBalanceInfo()
        {
            return DbHelper.Query(@"SELECT c.currency_code, COALESCE(SUM(m.amount), 0) FROM currency c
                LEFT JOIN (SELECT currency_code, amount FROM deposit_detail UNION ALL SELECT currency_code, -amount FROM withdrawal_detail) m
                ON m.currency_code = c.currency_code GROUP BY c.currency_code ORDER BY c.currency_code",
                r => new Dashboard { CurrencyCode = r.GetString(0), Balance = r.GetDecimal(1) });
        }
    }
}
