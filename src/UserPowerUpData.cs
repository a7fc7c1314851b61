/// <summary>
/// Counts of power-ups and currency. Clear zeroes all five fields, and IsNotClear reports whether
/// any field is non-zero.
/// </summary>
[System.Serializable]
public struct UserPowerUpData {
    public int doubleGrow;
    public int startBigger;
    public int extraMagnet;
    public int coin;
    public int diamond;
    public void Clear() {
        this.doubleGrow = 0;
        this.startBigger = 0;
        this.extraMagnet = 0;
        this.coin = 0;
        this.diamond = 0;
    }
    public bool IsNotClear() {
        return 
            this.doubleGrow != 0 || 
            this.startBigger != 0 || 
            this.extraMagnet != 0 || 
            this.coin != 0 ||
            this.diamond != 0;
    }
}
