/*
 * Reflection helpers over the types of the assembly that contains this class, captured once per
 * instance when it is built. Subclass searches scan that fixed array: one matches only the direct
 * base type, the other walks each type's BaseType chain through IsSubclass. Field and property
 * lookups start at the given type and climb its BaseType chain, querying each level with
 * DeclaredOnly flags so every declaring level adds its own members. The collected lists are then
 * filtered by accessor presence, const or readonly status, or an attribute found through
 * CheckAttribute. Instances come only from CreateInstance, since the constructor is private.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////

public class ToolAssembly
{
    //////////////////////////////////////////////////////////////////////

    private const BindingFlags BINDING_FLAGS_ALL = BindingFlags.DeclaredOnly|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Static|BindingFlags.Instance;
    /// <summary>
    /// The same as the all-members flags without NonPublic. DeclaredOnly keeps each level of the
    /// BaseType walk from reporting again the public instance members it inherits.
    /// </summary>
    private const BindingFlags BINDING_FLAGS_PUBLIC = BindingFlags.DeclaredOnly|BindingFlags.Public|BindingFlags.Static|BindingFlags.Instance;
    /// <summary>
    /// DeclaredOnly here too: the walk up the BaseType chain already reaches the public static
    /// members inherited from base types.
    /// </summary>
    private const BindingFlags BINDING_FLAGS_PUBLIC_STATIC = BindingFlags.DeclaredOnly|BindingFlags.Public|BindingFlags.Static;

    //////////////////////////////////////////////////////////////////////

    private readonly Type[] _allTypes = Assembly.GetExecutingAssembly().GetTypes();

    //////////////////////////////////////////////////////////////////////

    private ToolAssembly()
    {
    }

    /// <summary>
    /// Each call runs the field initializer again, so every instance takes its own GetTypes
    /// snapshot of this assembly; types in other loaded assemblies are never seen.
    /// </summary>
    public static ToolAssembly CreateInstance()
    {
        return new ToolAssembly();
    }

    //////////////////////////////////////////////////////////////////////

    public bool IsSubclass(Type baseType, Type subclassType)
    {
        if (baseType == null) {
            throw new ArgumentNullException("baseType");
        } else if (subclassType == null) {
            throw new ArgumentNullException("subclassType");
        }

        // The walk starts at the parent, so a type is not its own subclass: IsSubclass(A, A) is
        // false. Only classes appear in the BaseType chain, so passing an interface as baseType
        // always gives false.
        var type = subclassType.BaseType;
        while (type != null) {
            if (type == baseType) {
                return true;
            }
            type = type.BaseType;
        }
        
        return false;
    }

    public List<Type> GetSubclassList<T>(bool inclusiveAbstract = true)
    {
        return GetSubclassList(typeof(T), inclusiveAbstract);
    }

    public List<Type> GetSubclassList(Type type, bool inclusiveAbstract = true)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var list = new List<Type>();
        for (int i = 0; i < _allTypes.Length; i++) {
            // Exact match on the direct parent only: with C : B : A, asking for A returns B but
            // not C.
            if (_allTypes[i].BaseType == type) {
                if (inclusiveAbstract || !_allTypes[i].IsAbstract) {
                    list.Add(_allTypes[i]);
                }
            }
        }
        return list;
    }

    public List<Type> GetSubclassListThroughHierarchy<T>(bool inclusiveAbstract = true)
    {
        return GetSubclassListThroughHierarchy(typeof(T), inclusiveAbstract);    
    }

    public List<Type> GetSubclassListThroughHierarchy(Type type, bool inclusiveAbstract = true)
    {
        if (type == null) {
            // A null type throws a plain Exception here, not the ArgumentNullException the
            // direct-subclass version throws, so callers catching by type must allow for both.
            throw new Exception("Type is null");
        }

        var list = new List<Type>();
        for (int i = 0; i < _allTypes.Length; i++) {
            // The abstract filter runs before the chain walk, so excluded abstract types are never
            // walked. With C : B : A, asking for A returns both B and C, in the order GetTypes
            // gave them.
            if (inclusiveAbstract || !_allTypes[i].IsAbstract) {
                if (IsSubclass(type, _allTypes[i])) {
                    list.Add(_allTypes[i]);
                }
            }
        }
        return list;
    }

    //////////////////////////////////////////////////////////////////////

    public List<FieldInfo> GetAllFieldList(Type type)
    {
        // Because every ancestor level is queried on its own, private fields declared in base
        // classes are included, which a single GetFields call on the derived type would not
        // return.
        return GetHeirarchyFieldList(type, BINDING_FLAGS_ALL);
    }

    public List<FieldInfo> GetAllPublicFieldList(Type type)
    {
        return GetHeirarchyFieldList(type, BINDING_FLAGS_PUBLIC);
    }

    public List<FieldInfo> GetAllPublicStaticFieldList(Type type)
    {
        return GetHeirarchyFieldList(type, BINDING_FLAGS_PUBLIC_STATIC);
    }

    public List<FieldInfo> GetAllPublicReadonlyFieldList(Type type)
    {
        // IsInitOnly marks readonly fields, so both instance and static public readonly fields
        // pass; const fields are not init-only and drop out.
        var fields = GetHeirarchyFieldList(type, BINDING_FLAGS_PUBLIC);
        var list = new List<FieldInfo>(fields.Count);
        for (int i = 0, count = fields.Count; i < count; i++) {
            if (fields[i].IsInitOnly) {
                list.Add(fields[i]);
            }
        }
        return list;
    }

    public List<FieldInfo> GetAllPublicConstantList(Type type)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var list = new List<FieldInfo>();

        var fieldList = GetAllPublicStaticFieldList(type); // List<FieldInfo>
        for (int i = 0; i < fieldList.Count; i++) {
            var fieldInfo = fieldList[i];
            // Const fields are stored as static literals, which is why the static-only query finds
            // them; IsLiteral is what separates them from ordinary static fields.
            if (fieldInfo.IsLiteral && !fieldInfo.IsInitOnly) {
                list.Add(fieldInfo);
            }
        }

        return list;
    }



    public List<FieldInfo> GetAllFieldListWithAttribute<TAttribute>(Type type) where TAttribute: Attribute
    {
        var list = new List<FieldInfo>();
        // Built on the all-members list, so private fields of base classes are tested as well. The
        // attribute check also accepts subclasses of TAttribute.
        var fieldList = GetAllFieldList(type);
        for (int i = 0; i < fieldList.Count; i++) {
          FieldInfo fieldInfo = fieldList[i];
          if (CheckAttribute<TAttribute>(fieldInfo)) {
                list.Add(fieldInfo);
            }
        }
        return list;
    }



    public List<FieldInfo> GetHeirarchyFieldList(Type type, BindingFlags bindingFlags)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var list = new List<FieldInfo>();

        Type iteratorType = type;
        // A do-while, so the given type itself is always queried once before climbing. Fields come
        // out derived-first: the type's own fields, then its parent's, up to the root, whose
        // BaseType is null and ends the loop.
        do {
            var infoList = iteratorType.GetFields(bindingFlags);
            for (int i = 0; i < infoList.Length; i++) {
                list.Add(infoList[i]);
            }
            
            iteratorType = iteratorType.BaseType;
        } while (iteratorType != null);

        return list;
    }

    //////////////////////////////////////////////////////////////////////

    public List<PropertyInfo> GetAllReadWritePropertyList(Type type)
    {
        return GetAllReadWritePropertyList(type, BINDING_FLAGS_ALL);
    }

    public List<PropertyInfo> GetAllReadWritePublicPropertyList(Type type)
    {
        return GetAllReadWritePropertyList(type, BINDING_FLAGS_PUBLIC);
    }



    public List<PropertyInfo> GetAllReadAndOptionalWritePropertyList(Type type)
    {
        return GetAllReadAndOptionalWritePropertyList(type, BINDING_FLAGS_ALL);
    }

    public List<PropertyInfo> GetAllReadAndOptionalWritePublicPropertyList(Type type)
    {
        return GetAllReadAndOptionalWritePropertyList(type, BINDING_FLAGS_PUBLIC);
    }



    public List<PropertyInfo> GetAllReadWritePropertyListWithAttribute<TAttribute>(Type type) where TAttribute: Attribute
    {
        return this.GetAllReadWritePropertyListWithAttribute<TAttribute>(type, BINDING_FLAGS_ALL);
    }

    public List<PropertyInfo> GetAllReadWritePublicPropertyListWithAttribute<TAttribute>(Type type) where TAttribute: Attribute
    {
        return this.GetAllReadWritePropertyListWithAttribute<TAttribute>(type, BINDING_FLAGS_PUBLIC);
    }



    public List<PropertyInfo> GetAllReadAndOptionalWritePropertyListWithAttribute<TAttribute>(Type type) where TAttribute: Attribute
    {
        return this.GetAllReadAndOptionalWritePropertyListWithAttribute<TAttribute>(type, BINDING_FLAGS_ALL);
    }

    public List<PropertyInfo> GetAllReadAndOptionalWritePublicPropertyListWithAttribute<TAttribute>(Type type) where TAttribute: Attribute
    {
        return this.GetAllReadAndOptionalWritePropertyListWithAttribute<TAttribute>(type, BINDING_FLAGS_PUBLIC);
    }

    //////////////////////////////////////////////////////////////////////

    private List<PropertyInfo> GetHeirarchyPropertyList(Type type, BindingFlags bindingFlags)
    {
        // This method does no null check; every caller checks the type before calling it.
        var list = new List<PropertyInfo>();

        Type iteratorType = type;
        do {
            var infoList = iteratorType.GetProperties(bindingFlags);
            // Each level is appended backwards, and the whole list is reversed at the end, so the
            // result runs from the root type down to the given type, with each level in its
            // GetProperties order. Example: A has p1, p2 and B : A has q1, q2; appending gives q2,
            // q1, p2, p1, and reversing gives p1, p2, q1, q2.
            for (int i = infoList.Length - 1; i >= 0; i--) {
                list.Add(infoList[i]);
            }

            iteratorType = iteratorType.BaseType;
        } while (iteratorType != null);
        
        list.Reverse();

        return list;
    }


    private List<PropertyInfo> GetAllReadWritePropertyList(Type type, BindingFlags bindingFlags)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var properties = this.GetHeirarchyPropertyList(type, bindingFlags);

        var list = new List<PropertyInfo>();

        for (int i = 0; i < properties.Count; i++) {
            var itemProperty = properties[i];
            // CanRead and CanWrite only ask whether a getter and a setter exist, whatever their
            // access, so a public property with a private setter still counts as read-write.
            if (itemProperty.CanWrite && itemProperty.CanRead) {
                list.Add(itemProperty);
            }
        }

        return list;
    }

    private List<PropertyInfo> GetAllReadAndOptionalWritePropertyList(Type type, BindingFlags bindingFlags)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var properties = this.GetHeirarchyPropertyList(type, bindingFlags);

        var list = new List<PropertyInfo>();

        for (int i = 0; i < properties.Count; i++) {
            var itemProperty = properties[i];
            // Read-only and read-write properties both pass; only properties without a getter are
            // dropped.
            if (itemProperty.CanRead) {
                list.Add(itemProperty);
            }
        }

        return list;
    }



    private List<PropertyInfo> GetAllReadWritePropertyListWithAttribute<TAttribute>(Type type, BindingFlags bindingFlags) where TAttribute: Attribute
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var properties = this.GetHeirarchyPropertyList(type, bindingFlags);

        var list = new List<PropertyInfo>();

        for (int i = 0; i < properties.Count; i++) {
            var itemProperty = properties[i];
            // The attribute lookup runs last, so it is skipped for any property that lacks a
            // getter or setter.
            if (itemProperty.CanWrite && itemProperty.CanRead && this.CheckAttribute<TAttribute>(itemProperty)) {
                list.Add(itemProperty);
            }
        }

        return list;
    }

    private List<PropertyInfo> GetAllReadAndOptionalWritePropertyListWithAttribute<TAttribute>(Type type, BindingFlags bindingFlags) where TAttribute: Attribute
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        var properties = this.GetHeirarchyPropertyList(type, bindingFlags);

        var list = new List<PropertyInfo>();

        for (int i = 0; i < properties.Count; i++) {
            var itemProperty = properties[i];
            if (itemProperty.CanRead && this.CheckAttribute<TAttribute>(itemProperty)) {
                list.Add(itemProperty);
            }
        }

        return list;
    }

    //////////////////////////////////////////////////////////////////////

    public bool CheckAttribute<TAttribute>(MemberInfo memberInfo) where TAttribute: Attribute
    {
        if (memberInfo == null) {
            throw new ArgumentNullException("memberInfo");
        }
        // Matches attributes of type TAttribute or of any type derived from it. The inherit flag
        // is set to true.
        return memberInfo.GetCustomAttributes(typeof(TAttribute), true).Length != 0;
    }

    public TAttribute GetAttribute<TAttribute>(MemberInfo memberInfo) where TAttribute: Attribute
    {
        if (memberInfo == null) {
            throw new ArgumentNullException("memberInfo");
        }
        // Unlike CheckAttribute, inherit is false here, so a member that passes CheckAttribute
        // only through inheritance can yield no attributes. An empty array makes the index throw
        // IndexOutOfRangeException; if there are several, the first one returned is used.
        return (TAttribute)(memberInfo.GetCustomAttributes(typeof(TAttribute), false)[0]);
    }

    //////////////////////////////////////////////////////////////////////

}
