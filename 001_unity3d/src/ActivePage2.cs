/*
 * Empty UIPageBase subclass that adds only a parameterless constructor.
 */
using UnityEngine;

public class ActivePage2 : UIPageBase 
{
    public ActivePage2()
    {
    }
}
