/*
 * Reads deposit detail rows from DAL.DepositDetailDL: all of them, one by ID, or those of one
 * deposit. Each method returns the data layer's result and rethrows any exception it raises.
 */
using System;
using System.Collections.Generic;

namespace BLL
{
    public class DepositDetailBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";


        public List<BOL.DepositDetail> GetAll()
        {
            List<BOL.DepositDetail> _lst = new List<BOL.DepositDetail>();
            try
            {
                _lst = DAL.DepositDetailDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        /// <summary>
        /// If the data layer throws, the default entity created first is discarded and the
        /// exception propagates to the caller.
        /// </summary>
        public BOL.DepositDetail GetByID(long DepositDetailID)
        {
            BOL.DepositDetail _entity = new BOL.DepositDetail();
            try
            {
                _entity = DAL.DepositDetailDL.GetByID(DepositDetailID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        /// <summary>
        /// DepositBL.GetAllDeposits calls this once per deposit to fill that deposit's
        /// DepositDetails list.
        /// </summary>
        public List<BOL.DepositDetail> GetDepositDetailsByDepositID(long DepositID)
        {
            List<BOL.DepositDetail> _lst = new List<BOL.DepositDetail>();
            try
            {
                _lst = DAL.DepositDetailDL.GetDepositDetailsByDepositID(DepositID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }        
    }
}
