/*
 * Reads withdrawal detail rows from DAL.WithdrawalDetailDL: all of them, one by ID, or those of
 * one withdrawal. Each method returns the data layer's result and rethrows any exception it
 * raises.
 */
using System;
using System.Collections.Generic;

namespace BLL
{
    public class WithdrawalDetailBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";

        public List<BOL.WithdrawalDetail> GetAll()
        {
            List<BOL.WithdrawalDetail> _lst = new List<BOL.WithdrawalDetail>();
            try
            {
                _lst = DAL.WithdrawalDetailDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        /// <summary>
        /// When the data layer throws, the default entity created first is discarded and the
        /// exception propagates.
        /// </summary>
        public BOL.WithdrawalDetail GetByID(long WithDrawalDetailID)
        {
            BOL.WithdrawalDetail _entity = new BOL.WithdrawalDetail();
            try
            {
                _entity = DAL.WithdrawalDetailDL.GetByID(WithDrawalDetailID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        /// <summary>
        /// WithdrawalBL.GetAllWithdrawals calls this once per withdrawal to fill that withdrawal's
        /// WithdrawalDetails.
        /// </summary>
        public List<BOL.WithdrawalDetail> GetWithdrawalDetailsByWithDrawalID(long WithDrawalID)
        {
            List<BOL.WithdrawalDetail> _lst = new List<BOL.WithdrawalDetail>();
            try
            {
                _lst = DAL.WithdrawalDetailDL.GetWithdrawalDetailsByWithDrawalID(WithDrawalID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }        
    }
}
