namespace Assets.Scripts.Enums
{
    // Games of another product (RecallCommand); kept clear of the ids in GameIds.
    public enum GameId
    {
        BuffaloDynamic = 30,
        BuffaloBonzanza,
        CashOnReelsDynamic,
        MoneyTrain,
        MoneyTrainDynamic,
        SlotMachineBox
    }
}
