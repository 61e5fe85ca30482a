/*
 * Forwards detail-row reads to the static DailyPostingDetailDL and returns its results unchanged,
 * letting any data-layer exception propagate. DailyPostingBL calls GetPostingDetailsByPostingID
 * once per posting to fill that posting's DailyPostingDetails list.
 */
using BOL;
using DAL;
using System;
using System.Collections.Generic;

namespace BLL
{
    public class DailyPostingDetailBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";

        public List<DailyPostingDetail> GetAll()
        {
            List<DailyPostingDetail> lst = new List<DailyPostingDetail>();

            try
            {
                lst = DailyPostingDetailDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public DailyPostingDetail GetByID(long DetailID)
        {
            DailyPostingDetail aObj = new DailyPostingDetail();

            try
            {
                aObj = DailyPostingDetailDL.GetByID(DetailID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        /// <summary>
        /// Returns the rows for one posting as produced by the data layer. DailyPostingBL copies
        /// them with ToList, which throws on null, so the list returned here must not be null.
        /// </summary>
        public List<DailyPostingDetail> GetPostingDetailsByPostingID(long PostingID)
        {
            List<DailyPostingDetail> lst = new List<DailyPostingDetail>();

            try
            {
                lst = DailyPostingDetailDL.GetPostingDetailsByPostingID(PostingID);                
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }
    }
}
