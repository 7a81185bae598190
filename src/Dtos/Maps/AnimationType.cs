namespace Assets.Scripts.Dtos.Maps
{
    // Animator state indices played by AnimationPlayer.PlayAnimation ("anim" + index).
    public static class AnimationType
    {
        public const int Winning = 0;
        public const int Picked = 1;
    }
}
