/*
 * Defines the base type of mapped entities, the attribute that maps a property to a table column,
 * and an exception carrying three text fields. AttributeMapping.Of collects a type's attributed
 * properties and records each one's property name and PropertyInfo, so StreamContext can read and
 * set values by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dot.StreamObject {
  public class EntityObject {
    // True when the entity stands in its table.
    public bool Verified = false;
  }

  [AttributeUsage(AttributeTargets.Property)]
  public class AttributeMapping : Attribute {
    public string Name = "";
    public string TableName = "";
    public string ColumnName = "";
    public bool PrimaryKey = false;
    internal PropertyInfo Property;

    // The mapped properties of an entity type, in their order.
    public static List<AttributeMapping> Of(Type objType) {
      List<AttributeMapping> objMappings = new List<AttributeMapping>();
      foreach (PropertyInfo objProperty in objType.GetProperties()) {
        // Name and Property are set here, and the list keeps the order GetProperties gives;
        // StreamContext relies on that order to match SELECT columns to properties.
        foreach (AttributeMapping objMapping in objProperty.GetCustomAttributes(typeof(AttributeMapping), true)) {
          objMapping.Name = objProperty.Name;
          objMapping.Property = objProperty;
          objMappings.Add(objMapping);
        }
      }
      return objMappings;
    }
  }

  public class LogisticException : Exception {
    public string Name = "";
    public string Logistic = "";
    public string Refx = "";

    public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic + " " + cRefx) {
      Name = cName;
      Logistic = cLogistic;
      Refx = cRefx;
    }
  }
}
