/*
 * Holds a helper instance and two empty message fields, with no methods.
 */
using BOL;
using DAL;

namespace BLL
{
    public class ClientSideErrorLogBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";
    }
}
