/*
 * Asset that holds a designer-edited list of mission profiles.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class MissionScriptableObject : ScriptableObject {

    [Header("List MissionProfile")]
    public List<MissionProfile> listMissionProfile;


}
