// Stand-in for the rewarded-ad service: no ad is shown, and the reward is granted at once.
using System;

public class AdsMgr
{
    public static AdsMgr Inst = new AdsMgr();

    public Action<string> onGetReward;

    public void ShowAd(string placement)
    {
        onGetReward(placement);
    }
}
