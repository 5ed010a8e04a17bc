/*
 * Builds the loading screen UI: it loads the KV resource, takes the prefab named by type from it,
 * instantiates it active on the UI layer, wraps it in a UI and adds UILoadingComponent.
 */
using System;
using UnityEngine;

namespace ETModel
{
    [UIFactory("UILoading")]
    public class UILoadingFactory : IUIFactory
    {
        public UI Create(Scene scene, string type, GameObject gameObject)
        {
            try
            {
                GameObject bundleGameObject = (GameObject)ResourcesHelper.Load("KV");
                GameObject prefab = GameObjectHelper.Get<GameObject>(bundleGameObject, type);
                GameObject kv = UnityEngine.Object.Instantiate(prefab);
                kv.SetActive(true);
                kv.layer = LayerMask.NameToLayer("UI");
                
                UI ui = ComponentFactory.Create<UI, GameObject>(kv);
                ui.AddComponent<UILoadingComponent>();
                
                return ui;
            }
            catch (Exception e)
            {
                // Failures are logged and null is returned, so the caller gets no UI.
                Log.Error(e);
                return null;
            }
        }

        public void Remove(string type)
        {
        }
    }
}
