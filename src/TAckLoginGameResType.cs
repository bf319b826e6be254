/*
 * Codes 0 to 6; both 0 and 1 mean success, with 1 marking a first login, and the rest name errors.
 */
using UnityEngine;

public enum TAckLoginGameResType
{
    ERROR_LOGINGAME_RESID_SUCCESS = 0,
    ERROR_LOGINGAME_RESID_SUCCESS_FIRST = 1,
    ERROR_LOGINGAME_RESID_TIMEOUT = 2,
    ERROR_LOGINGAME_RESID_KEY = 3,
    ERROR_LOGINGAME_RESID_SESSIONID = 4,
    ERROR_LOGINGAME_RESID_SYSTEM = 5,
    ERROR_LOGINGAME_RESID_IP = 6
};
