/*
 * Holds an ad placement's name and the name and amount of its reward, all set once by the
 * constructor and read-only from outside afterward.
 */
using UnityEngine;

namespace DravaRio
{
    public class AdsPlacement
    {
        public AdsPlacement(string placementName, string rewardName, int rewardAmount)
        {
            PlacementName = placementName;
            RewardName = rewardName;
            RewardAmount = rewardAmount;
        }

        public string RewardName { get; private set; }
        public int RewardAmount { get; private set; }
        public string PlacementName { get; private set; }

        public override string ToString()
        {
            // The amount comes first, so placement "shop" with 50 "coins" gives "50 coins from
            // shop".
            return string.Format("{0} {1} from {2}", RewardAmount, RewardName, PlacementName);
        }
    }
}
