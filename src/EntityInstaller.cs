/*
 * Registers the game's services in the Zenject container for the scene. Money and Saver are
 * created by the container as single instances and built eagerly at install time. The six scene
 * components come from references assigned in the inspector, so any class that asks for one
 * through Inject receives that exact object.
 */
using UnityEngine;
using Zenject;

public class EntityInstaller : MonoInstaller
{
    [SerializeField] private Shop _shop;
    [SerializeField] private SkinChanger _skinChanger;
    [SerializeField] private Score _score;
    [SerializeField] private StartMenuHandler _startMenuHandler;
    [SerializeField] private LoopBackground _loopBackground;
    [SerializeField] private Coin _coin;

    public override void InstallBindings()
    {
        Container.Bind<Money>().AsSingle().NonLazy();
        Container.Bind<Saver>().AsSingle().NonLazy();
        BindComponentFromInstances();
    }

    private void BindComponentFromInstances()
    {
        Container.Bind<Shop>().FromInstance(_shop).AsSingle();
        Container.Bind<SkinChanger>().FromInstance(_skinChanger).AsSingle();
        Container.Bind<Score>().FromInstance(_score).AsSingle();
        Container.Bind<StartMenuHandler>().FromInstance(_startMenuHandler).AsSingle();
        Container.Bind<LoopBackground>().FromInstance(_loopBackground).AsSingle();
        Container.Bind<Coin>().FromInstance(_coin).AsSingle();
    }
}
