/*
 * Empty serializable base for data models, carrying property-change notification and the
 * IAbstractData contract.
 */
using System;
using System.Linq.Expressions;
using VelbeNo.Client.Models.Interfaces;
using VelbeNo.Client.ViewModels;
using Newtonsoft.Json;

namespace VelbeNo.Client.Models
{
    [Serializable()]
    public class AbstractData : NotifyPropertyChangedBase, IAbstractData
    {
    }
}
