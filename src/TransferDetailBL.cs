/*
 * Reads transfer detail rows from DAL.TransferDetailDL: all of them, one by ID, or those of one
 * transfer. Each method returns the data layer's result and rethrows any exception it raises.
 */
using System;
using System.Collections.Generic;

namespace BLL
{
    public class TransferDetailBL
    {
        WebHelperBL webHelper = new WebHelperBL();

        public List<BOL.TransferDetail> GetAll()
        {
            List<BOL.TransferDetail> _lst = new List<BOL.TransferDetail>();
            try
            {
                _lst = DAL.TransferDetailDL.GetAll();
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
        public BOL.TransferDetail GetByID(long TransferDetailID)
        {
            BOL.TransferDetail _entity = new BOL.TransferDetail();
            try
            {
                _entity = DAL.TransferDetailDL.GetByID(TransferDetailID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        /// <summary>
        /// TransferBL.GetAllWithdrawals calls this once per transfer to fill that transfer's
        /// TransferDetails.
        /// </summary>
        public List<BOL.TransferDetail> GetTransferDetailsByTransferID(long TransferID)
        {
            List<BOL.TransferDetail> _lst = new List<BOL.TransferDetail>();
            try
            {
                _lst = DAL.TransferDetailDL.GetTransferDetailsByTransferID(TransferID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }
    }
}
