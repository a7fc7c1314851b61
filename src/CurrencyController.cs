/// <summary>
/// The gem balance: the same static members as ScoreController, under the name the screens use.
/// </summary>
public class CurrencyController : ScoreController { }
