using System;

namespace USB.DeviceNotify
{
    /// <summary>
    /// These values are the Windows device-change notification codes carried in wParam.
    /// </summary>
    public enum EventType :int
    {
        /// <summary>
        /// 自定义设备事件
        /// </summary>
        CustomEvent = 0x8006,
        /// <summary>
        /// 从系统中移除一个设备或介质。
        /// </summary>
        DeviceRemoveComplete = 0x8004,
        /// <summary>
        /// wParam (你应该改变你的应用程序或服务的操作的免疫力程度.
        /// </summary>
        DeviceQueryRemove = 0x8001,
        /// <summary>
        /// 可以移除一个设备或媒体。
        /// </summary>
        DeviceQueryRemoveFailed = 0x8002,
        /// <summary>
        /// 系统中获得一个设备或存储介质。
        /// </summary>
        DeviceArrival = 0x8000,
        /// <summary>
        /// 检测到钩子特性安装在设备上。
        /// </summary>
        DeviceTypeSpecific = 0x8005,
        /// <summary>
        /// 一个设备即将被删除, 不能被否决。
        /// </summary>
        DeviceRemovePending = 0x8003,
    }

    /// <summary>
    /// These values follow the Windows device broadcast header types.
    /// </summary>
    public enum DeviceType :int
    {
        /// <summary>
        /// 定义设备类型
        /// </summary>
        Oem = 0x0,
        /// <summary>
        /// 设备结点
        /// </summary>
        DevNode = 0x1,

        Volume = 0x2,
        /// <summary>
        /// 串口，并口设备类型
        /// </summary>
        Port = 0x3,
        Net = 0x4,
        /// <summary>
        /// 设备类别
        /// </summary>
        DeviceInterface = 0x5,
        Handle = 0x6,
    }

    /// <summary>
    /// The event data of IDeviceNotifier.OnDeviceNotify.
    /// </summary>
    public class DeviceNotifyEventArgs : EventArgs
    {
    }

    public interface IDeviceNotifier
    {
        bool Enabled { get; set; }
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }
}
