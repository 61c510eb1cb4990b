/*
 * Copies values between a ComponentData subclass and a Unity component by reflection, pairing each
 * public field of the data class with the component's public property of exactly the same name;
 * fields with no matching property are skipped.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

public class ComponentData
{
    /// <summary>
    /// Writes this object's field values into the component, the reverse of FromComponent; the
    /// fields come from the runtime subclass, so a TransformData applies localPosition,
    /// localRotation and localScale to a Transform. A matched property without a setter, or with a
    /// type the field value can't be assigned to, makes SetValue throw.
    /// </summary>
    public void Serialize(Component component)
    {
        var fields = GetType().GetFields();
        var properties = component.GetType().GetProperties();
        int len = fields.Length;
        for (int i = 0, ie = len; i < ie; i++)
        {
            var field = fields[i];
            var prop = properties.FirstOrDefault((p) => p.Name == field.Name);
            if (prop != null)
            {
                prop.SetValue(component, field.GetValue(this), null);
            }
        }
    }
    /// <summary>
    /// 指定したComponentから指定した型でシリアライズする
    /// </summary>
    /// <typeparam name="TData">ComponentDataを継承したクラス</typeparam>
    /// <param name="component">シリアライズするコンポーネント</param>
    public static TData FromComponent<TData>(Component component) where TData : ComponentData, new()
    {
        var data = new TData();
        var fields = typeof(TData).GetFields();
        var properties = component.GetType().GetProperties();
        int len = fields.Length;
        for (int i = 0, ie = len; i < ie; i++)
        {
            var field = fields[i];
            var prop = properties.FirstOrDefault((p) => p.Name == field.Name);
            if (prop != null)
            {
                field.SetValue(data, prop.GetValue(component, null));
            }
        }
        return data;
    }


}
