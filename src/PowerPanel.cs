/*
 * Keeps the first PowerPanel as the static instance and destroys any later copies. On enable, each
 * active child is recorded in powersList without duplicates. The list is cleared on disable, so it
 * is rebuilt every time the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PowerPanel : MonoBehaviour
{
    public static PowerPanel instance;

   
    public List<Transform> powersList = new List<Transform>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
       
    }
  
    private void OnEnable()
    {
        UpdatePowerBackImages();

    }
    private void OnDisable()
    {
        powersList.Clear();
    }
    public void UpdatePowerBackImages()
    {
        List<Image> imagelist = new List<Image>();
        foreach (Transform _child in this.gameObject.transform)
        {
          
            if (_child.gameObject.activeInHierarchy)
            {
                // The Contains check stops repeated calls from adding the same child twice.
                if (!powersList.Contains(_child))
                {
                    powersList.Add(_child);
                }

                // Every active child must have at least one child of its own, or GetChild(0)
                // throws.
                imagelist.Add(_child.GetChild(0).GetComponent<Image>());
            }
        }

    }


}
