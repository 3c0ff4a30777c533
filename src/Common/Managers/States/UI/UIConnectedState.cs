using UnityEngine;

namespace Common.Managers.States.UI
{
    public class UIConnector : MonoBehaviour
    {
    }

    /// <summary>
    /// Each start makes a fresh connector from the prefab under the canvas; the end destroys it.
    /// </summary>
    public class UIConnectedState<T> : State where T : UIConnector
    {
        public T prefab;

        protected T connector;

        public override void StartState(StartParameter startParameter)
        {
            base.StartState(startParameter);
            connector = Instantiate(prefab, Manager.Get<CanvasManager>().canvas.transform);
        }

        public override void EndState()
        {
            Destroy(connector.gameObject);
            base.EndState();
        }
    }
}
