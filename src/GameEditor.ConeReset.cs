/*
 * Clears the cone display by destroying its spawned objects and replacing the row and column block
 * lists with new empty lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameEditor : MonoBehaviour {
    #region Parameter

    void resetVisualCone() {
        foreach(GameObject disposeObj in coneObjects) {
            // Skips entries that are null or already destroyed, which Unity's overloaded null
            // check also reports as null.
            if (disposeObj != null) Destroy(disposeObj);
        }
        coneBlockRowList = new List<List<int>>();
        coneBlockColList = new List<List<int>>();
    }

    #endregion
}
