/*
 * Contract for a check-in list of CheckInUserModel entries that can be added singly or as a list,
 * removed, or created.
 */
using syvelin;
using syvelin.Eden;
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveCheckInProController : syvelinIGui3dBaseController
{
    void addUsers(List<CheckInUserModel> users);
    void addUser(CheckInUserModel user);
    void removeUser(CheckInUserModel userToRemove);
    void addNewUserWithUI();
    CheckInUserModel createNewUser();
}
