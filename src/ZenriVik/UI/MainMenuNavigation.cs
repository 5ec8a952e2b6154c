using Engine.Systems.FSM;
using UnityEngine;

namespace ZenriVik.UI
{
    /// <summary>
    /// The main menu's screens as states of a machine. On Awake it becomes LTGame.MainMenuLogic,
    /// registers the screens it is given and carries the game's signals to the current screen;
    /// each frame it executes that screen.
    /// </summary>
    public class MainMenuNavigation : MonoBehaviour
    {
        public MainMenuData Data;

        public MainMenuUIState CompanyLogo;
        public MainMenuUIState Title;
        public MainMenuUIState Community;
        public MainMenuUIState Credits;
        public MainMenuUIState ModeSelect;
        public MainMenuUIState LevelSelect;

        private readonly StateMachine<MainMenuStates, IState<MainMenuStates>> m_stateMachine = new StateMachine<MainMenuStates, IState<MainMenuStates>>();

        private object m_signalHandle;

        public StateMachine<MainMenuStates, IState<MainMenuStates>> StateMachine
        {
            get { return m_stateMachine; }
        }

        public void Goto(MainMenuStates state)
        {
            m_stateMachine.Goto(state);
        }

        void Awake()
        {
            LTGame.MainMenuLogic = this;
            AddState(MainMenuStates.CompanyLogo, CompanyLogo);
            AddState(MainMenuStates.Title, Title);
            AddState(MainMenuStates.Community, Community);
            AddState(MainMenuStates.Credits, Credits);
            AddState(MainMenuStates.ModeSelect, ModeSelect);
            AddState(MainMenuStates.LevelSelect, LevelSelect);
            m_stateMachine.Run();
            LTGame.ListenForSignals(m_stateMachine.SendSignal, out m_signalHandle);
        }

        /// <summary>
        /// A screen left unassigned is not registered, so going to it throws.
        /// </summary>
        void AddState(MainMenuStates key, MainMenuUIState state)
        {
            if (state != null)
            {
                state.Menu = Data;
                state.Game = LTGame.Instance;
                m_stateMachine.AddState(key, state);
            }
        }

        void Update()
        {
            m_stateMachine.Update();
        }

        void OnDestroy()
        {
            LTGame.StopListeningForSignals(m_signalHandle);
        }
    }
}
