/*
 * Info panel whose Back action calls the OK handler on the MiniGameController of the object named
 * "MiniGame", found once in Awake.
 */
using UnityEngine;

public class Panel_Infotext : Panel
{
    private MiniGameController mgController;

    public Panel_Infotext()
    {
    }

    void Awake()
    {
        mgController = GameObject.Find("MiniGame").GetComponent<MiniGameController>();
    }

    void Start()
    {
    }

    public override void Back()
    {
        mgController.Button_InfoOK();
    }
}
