/*
 * Result codes 0 to 5; only zero, ERROR_CREATEUSER_RESID_SUCCESS, marks success, and the rest name
 * errors.
 */
using UnityEngine;

public enum TAckCreateUserResType
{
    ERROR_CREATEUSER_RESID_SUCCESS = 0,
    ERROR_CREATEUSER_RESID_USER_EXIST = 1,
    ERROR_CREATEUSER_RESID_USER_INVALID = 2,
    ERROR_CREATEUSER_RESID_SELECTNUM = 3,
    ERROR_CREATEUSER_RESID_TIMEOUT = 4,
    ERROR_CREATEUSER_RESID_SYSTEM = 5
};
