using UnityEngine;
using BELTALIX.TowerDefence;

/// <summary>
/// The game's screen: each GUIButtons press reaches its action, and each frame the infos, the buy
/// buttons' prices and states and the next-wave countdown are written. The main panel returns at
/// game over.
/// </summary>
[AddComponentMenu("Scripts/UI/GameUI")]
public class GameUI : SingletonBehaviour<GameUI>
{
    public UIGameButtons buttons;
    public UIGameInfos infos;
    public UIGamePanels gamePanels;

    private Game game;

    void Start()
    {
        game = Game.Instance;
        game.manager.GameOver += GameOver;
    }

    /// <summary>
    /// The action of each screen button; the scene wires every button to it.
    /// </summary>
    public void Click(GUIButtons button)
    {
        switch (button)
        {
            case GUIButtons.BuySmilzo:
                Buy(TowerType.Smilzo);
                break;
            case GUIButtons.BuyCiccio:
                Buy(TowerType.Ciccio);
                break;
            case GUIButtons.BuyTurret:
                Buy(TowerType.Turret);
                break;
            case GUIButtons.Confirm:
                // A refused placement keeps the panel, so the player can move the spot and try again.
                if (UIControl.Instance.Confirm())
                    gamePanels.confirm.gameObject.SetActive(false);
                break;
            case GUIButtons.Cancel:
                UIControl.Instance.Cancel();
                gamePanels.confirm.gameObject.SetActive(false);
                break;
            case GUIButtons.NextWave:
                game.CallNextWave();
                break;
            case GUIButtons.ClickToStart:
                gamePanels.main.gameObject.SetActive(false);
                gamePanels.game.gameObject.SetActive(true);
                game.manager.Start();
                break;
        }
    }

    private void Buy(TowerType tower)
    {
        UIControl.Instance.Buy(tower);
        gamePanels.confirm.gameObject.SetActive(true);
    }

    void Update()
    {
        GamePlayer player = game.manager.Player;
        infos.score.text = player.Score.ToString();
        infos.cash.text = player.Cash.ToString();
        infos.wave.text = player.Wave.ToString();
        infos.hp.text = (game.PlayerBase ? game.PlayerBase.HealthPercentage : 0).ToString();
        ShowBuyButton(buttons.smilzo, TowerType.Smilzo);
        ShowBuyButton(buttons.ciccio, TowerType.Ciccio);
        ShowBuyButton(buttons.tower, TowerType.Turret);
        buttons.nextWave.text.text = game.manager.GetWaveTime();
        buttons.nextWave.button.interactable = game.nextWavePushable;
    }

    private void ShowBuyButton(UIGameButton buyButton, TowerType tower)
    {
        int price;
        buyButton.button.interactable = UIControl.Instance.GetBuyButtonStatus(tower, out price);
        buyButton.text.text = price.ToString();
    }

    private void GameOver(bool win)
    {
        gamePanels.main.gameObject.SetActive(true);
    }
}
