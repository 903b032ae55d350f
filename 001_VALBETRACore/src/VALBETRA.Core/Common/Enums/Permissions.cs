/*
 * Declares every access right as one flat enum, grouped by area: administration, associations,
 * housing objects, tariffs, payments, fixed assets, publications, older ACCOUNTING_ rights,
 * requests, contacts, tasks, CRM, projects, feed and calls, then a large block of newer accounting
 * rights prefixed AC_. Most members carry a Russian DescriptionAttribute label, which is why
 * System.ComponentModel is imported. Rights mostly come in READ, ADD, EDIT and DELETE families per
 * area, and OWN variants are labelled as personal items, set against the global ones.
 */
using System.ComponentModel;

namespace VALBETRA.Core.Common.Enums
{
    /// <summary>
    /// No member has an explicit value, so each gets its zero-based position: FEEDBACK_ADMIN is 0,
    /// ROLE_ADD 1, and the last, AC_SETTINGS_EDIT, is 210, giving 211 members. Inserting or
    /// reordering a member shifts every later number while names stay the same, so any stored or
    /// transmitted integer form changes meaning; appending at the end keeps existing numbers. An
    /// unset Permission reads as FEEDBACK_ADMIN. Fourteen members carry no Description, so a
    /// reflection lookup for it gets no attribute for them and needs a fallback such as the member
    /// name.
    /// </summary>
    public enum Permission
    {
        //АДМИНИСТРИРОВАНИЕ
        [Description("Обработка обращений")]
        FEEDBACK_ADMIN,

        /// <summary>
        /// Role management rights, values 1 to 3: create, change and delete roles; FEEDBACK_ADMIN
        /// above, value 0, is labelled as handling user requests.
        /// </summary>
        [Description("Создание ролей")]
        ROLE_ADD,

        [Description("Изменение ролей")]
        ROLE_EDIT,

        [Description("Удаление ролей")]
        ROLE_DELETE,

        /// <summary>
        /// Administrators: view is 4 and manage is 5.
        /// </summary>
        [Description("Администраторы. Просмотр")]
        MANAGERS_READ,

        [Description("Администраторы. Управление")]
        MANAGERS_EDIT,

        /// <summary>
        /// Address directory: create, edit and delete, values 6 to 8.
        /// </summary>
        [Description("Справочник адресов. Создание")]
        ADDRESS_DICTIONARY_ADD,

        [Description("Справочник адресов. Редактирование")]
        ADDRESS_DICTIONARY_EDIT,

        [Description("Справочник адресов. Удаление")]
        ADDRESS_DICTIONARY_DELETE,

        /// <summary>
        /// Users: delete is 9 and view is 10; DELETE comes before READ here, so order inside a
        /// family is not a fixed pattern.
        /// </summary>
        [Description("Пользователи. Удаление")]
        USER_DELETE,

        [Description("Пользователи. Просмотр")]
        USER_READ,

        /// <summary>
        /// Object bindings of a user: attach 11, edit bindings 12, detach 13, view the list 14.
        /// </summary>
        [Description("Пользователи. Привязка объекта")]
        USER_APARTMENT_ADD,

        [Description("Пользователи. Редактирование привязок пользователя")]
        USER_APARTMENT_EDIT,

        [Description("Пользователи. Отвязка объектов")]
        USER_APARTMENT_DELETE,

        [Description("Пользователи. Просмотр списка объектов")]
        USER_APARTMENT_READ,

        //АССОЦИАЦИИ
        [Description("Ассоциации. Создание")]
        ASSOCIATION_ADD,

        /// <summary>
        /// ASSOCIATION_ADD just above is 15, so edit is 16 and delete 17; the cabinet right 18 is
        /// labelled as managing the cabinet, a separate member from ASSOCIATION_CABINET_ACCESS
        /// (84), labelled as access to it.
        /// </summary>
        [Description("Ассоциации. Редактирование")]
        ASSOCIATION_EDIT,

        [Description("Ассоциации. Удаление")]
        ASSOCIATION_DELETE,

        [Description("Ассоциации. Управление кабинетом")]
        ASSOCIATION_EDIT_CABINET,

        /// <summary>
        /// Information dispatch point: create, edit, delete and view, values 19 to 22.
        /// </summary>
        [Description("Информационный диспетчерский пункт. Создание")]
        ASSOCIATION_HELP_DESK_ADD,

        [Description("Информационный диспетчерский пункт. Редактирование")]
        ASSOCIATION_HELP_DESK_EDIT,

        [Description("Информационный диспетчерский пункт. Удаление")]
        ASSOCIATION_HELP_DESK_DELETE,

        [Description("Информационный диспетчерский пункт. Просмотр")]
        ASSOCIATION_HELP_DESK_READ,

        /// <summary>
        /// Governing bodies: edit 23 and view 24, with no create or delete right.
        /// </summary>
        [Description("Органы управления. Редактирование")]
        ASSOCIATION_GOVERNMENT_EDIT,

        [Description("Органы управления. Просмотр")]
        ASSOCIATION_GOVERNMENT_READ,

        /// <summary>
        /// Association documents: create, edit, delete, view, values 25 to 28.
        /// </summary>
        [Description("Документы ассоциации. Создание")]
        ASSOCIATION_DOCUMENT_ADD,

        [Description("Документы ассоциации. Редактирование")]
        ASSOCIATION_DOCUMENT_EDIT,

        [Description("Документы ассоциации. Удаление")]
        ASSOCIATION_DOCUMENT_DELETE,

        [Description("Документы ассоциации. Просмотр")]
        ASSOCIATION_DOCUMENT_READ,

        /// <summary>
        /// Association meters (manage 29, view 30) and their readings (manage 31, view 32), each
        /// EDIT before READ.
        /// </summary>
        [Description("Ассоциации. Управление счетчиками")]
        ASSOCIATION_COUNTER_EDIT,

        [Description("Ассоциации. Просмотр счетчиков")]
        ASSOCIATION_COUNTER_READ,

        [Description("Ассоциации. Управление показаниями счетчика")]
        ASSOCIATION_COUNTER_INDICATION_EDIT,

        [Description("Ассоциации. Просмотр показаний счетчика")]
        ASSOCIATION_COUNTER_INDICATION_READ,

        /// <summary>
        /// Buildings: create, edit and delete, 33 to 35, with no view right.
        /// </summary>
        [Description("Корпуса. Создание")]
        BUILDING_ADD,

        [Description("Корпуса. Редактирование")]
        BUILDING_EDIT,

        [Description("Корпуса. Удаление")]
        BUILDING_DELETE,

        //ЖИЛЬЕ
        [Description("Объекты. Создание")]
        APARTMENT_ADD,

        /// <summary>
        /// Objects: APARTMENT_ADD above is 36, so edit is 37, delete 38 and view 39.
        /// </summary>
        [Description("Объекты. Редактирование")]
        APARTMENT_EDIT,

        [Description("Объекты. Удаление")]
        APARTMENT_DELETE,

        [Description("Объекты. Просмотр")]
        APARTMENT_READ,

        /// <summary>
        /// Object meters and readings, 40 to 43, in the same EDIT-before-READ order as the
        /// association meters.
        /// </summary>
        [Description("Объекты. Управление счетчиками")]
        APARTMENT_COUNTER_EDIT,

        [Description("Объекты. Просмотр счетчиков")]
        APARTMENT_COUNTER_READ,

        [Description("Объекты. Управление показаниями cчетчика")]
        APARTMENT_COUNTER_INDICATION_EDIT,

        [Description("Объекты. Просмотр показаний счетчика")]
        APARTMENT_COUNTER_INDICATION_READ,

        //ТАРИФЫ
        [Description("Тарифы. Создание")]
        TARIFF_ADD,

        /// <summary>
        /// Tariffs: TARIFF_ADD above is 44; edit, delete and view follow as 45 to 47.
        /// </summary>
        [Description("Тарифы. Редактирование")]
        TARIFF_EDIT,

        [Description("Тарифы. Удаление")]
        TARIFF_DELETE,

        [Description("Тарифы. Просмотр")]
        TARIFF_READ,

        //ПЛАТЕЖИ
        [Description("Платежи. Создание")]
        BILL_ADD,

        /// <summary>
        /// Payments: BILL_ADD above is 48; edit, delete and view are 49 to 51.
        /// </summary>
        [Description("Платежи. Редактирование")]
        BILL_EDIT,

        [Description("Платежи. Удаление")]
        BILL_DELETE,

        [Description("Платежи. Просмотр")]
        BILL_READ,

        /// <summary>
        /// Acquirers: create 52, delete 53, view 54; there is no edit right.
        /// </summary>
        [Description("Эквайеры. Создание")]
        MERCHANT_ADD,

        [Description("Эквайеры. Удаление")]
        MERCHANT_DELETE,

        [Description("Эквайеры. Просмотр")]
        MERCHANT_READ,

        /// <summary>
        /// Transactions: create, edit, delete, view, values 55 to 58.
        /// </summary>
        [Description("Транзакции. Создание")]
        TRANSACTION_ADD,

        [Description("Транзакции. Редактирование")]
        TRANSACTION_EDIT,

        [Description("Транзакции. Удаление")]
        TRANSACTION_DELETE,

        [Description("Транзакции. Просмотр")]
        TRANSACTION_READ,

        /// <summary>
        /// Bank accounts: create, edit, delete, view, values 59 to 62.
        /// </summary>
        [Description("Банковские счета. Создание")]
        BANK_ACCOUNT_ADD,

        [Description("Банковские счета. Редактирование")]
        BANK_ACCOUNT_EDIT,

        [Description("Банковские счета. Удаление")]
        BANK_ACCOUNT_DELETE,

        [Description("Банковские счета. Просмотр")]
        BANK_ACCOUNT_READ,

        //БУХГАЛТЕРИЯ

        [Description("Основные средства. Создание")]
        ASSET_ADD,

        /// <summary>
        /// Fixed assets: ASSET_ADD above is 63, so edit, delete and view are 64 to 66; the later
        /// AC_ASSET_* members, labelled as the asset register, are distinct rights with their own
        /// numbers.
        /// </summary>
        [Description("Основные средства. Редактирование")]
        ASSET_EDIT,

        [Description("Основные средства. Удаление")]
        ASSET_DELETE,

        [Description("Основные средства. Просмотр")]
        ASSET_READ,

        //ПУБЛИКАЦИИ
        [Description("Публикации. Создание")]
        PUBLICATION_ADD,

        /// <summary>
        /// Publications: PUBLICATION_ADD above is 67, delete is 68 and view 69, with no edit right.
        /// </summary>
        [Description("Публикации. Удаление")]
        PUBLICATION_DELETE,

        [Description("Публикации. Просмотр")]
        PUBLICATION_READ,

        /// <summary>
        /// Publication settings: view 70 and change 71, the only family here using WRITE rather
        /// than EDIT.
        /// </summary>
        [Description("Публикации. Просмотр параметров")]
        PUBLICATION_SETTINGS_READ,

        [Description("Публикации. Изменение параметров")]
        PUBLICATION_SETTINGS_WRITE,

        /// <summary>
        /// Labelled as notifying users, value 72, although it carries no PUBLICATION prefix.
        /// </summary>
        [Description("Уведомления. Оповещать пользователей")]
        USER_NOTIFY,

        /// <summary>
        /// Older accounting rights, prefixed ACCOUNTING_: services view and edit 73 and 74, wage
        /// view and edit 75 and 76, reporting view 77, then FINANCIAL_RESULT_EDIT 78.
        /// </summary>
        [Description("Бухгалтерия. Услуги. Просмотр")]
        ACCOUNTING_SERVICES_READ,

        [Description("Бухгалтерия. Услуги. Редактирование")]
        ACCOUNTING_SERVICES_EDIT,

        [Description("Бухгалтерия. Зарплата. Просмотр")]
        ACCOUNTING_WAGE_READ,

        [Description("Бухгалтерия. Зарплата. Редактирование")]
        ACCOUNTING_WAGE_EDIT,

        [Description("Бухгалтерия. Отчетность. Просмотр")]
        ACCOUNTING_INFO_READ,

        [Description("Бухгалтерия. Изменение финансового результата")]
        FINANCIAL_RESULT_EDIT,

        /// <summary>
        /// Labelled as posting or cancelling a document, value 79.
        /// </summary>
        [Description("Бухгалтерия. Проведение/отмена документа")]
        ACCOUNTING_SETTINGS_SET,

        /// <summary>
        /// Value 80; AC_SETTINGS_READ (209) carries exactly the same label, so a label cannot be
        /// mapped back to a single member.
        /// </summary>
        [Description("Бухгалтерия. Настройки. Просмотр")]
        ACCOUNTING_SETTINGS_READ,

        /// <summary>
        /// Accounting property: view 81 and edit 82.
        /// </summary>
        [Description("Бухгалтерия. Имущество. Просмотр")]
        ACCOUNTING_ASSETS_READ,

        [Description("Бухгалтерия. Имущество. Редактирование")]
        ACCOUNTING_ASSETS_EDIT,

        /// <summary>
        /// Labelled as editing the service name of the association tariff for necessary
        /// maintenance, value 83.
        /// </summary>
        [Description("Ассоциации. Тариф. Хозяйственно необходимое обслуживание. Редактирование имени услуги")]
        ASSOCIATION_TARIFF_EDIT,

        /// <summary>
        /// Value 84, separate from ASSOCIATION_EDIT_CABINET (18).
        /// </summary>
        [Description("Ассоциации. Управление кабинетом. Доступ в кабинет ассоциации")]
        ASSOCIATION_CABINET_ACCESS,

        /// <summary>
        /// Messenger: read 85 and delete 86.
        /// </summary>
        [Description("Коммуникации. Мессенджер. Чтение")]
        MESSENGER_READ,

        [Description("Коммуникации. Мессенджер. Удаление")]
        MESSENGER_DELETE,

        /// <summary>
        /// Publication comments: view 87 and delete 88.
        /// </summary>
        [Description("Публикации. Комментарии. Просмотр")]
        PUBLICATION_COMMENTS_READ,

        [Description("Публикации. Комментарии. Удаление")]
        PUBLICATION_COMMENTS_DELETE,

        /// <summary>
        /// Tax analytics view 89 and editing of the simplified tax scheme 90.
        /// </summary>
        [Description("Бухгалтерия. Налоги. Аналитика")]
        ACCOUNTING_TAX_REPORT_READ,

        [Description("Бухгалтерия. Налоги. Редактирование упрощенки")]
        ACCOUNTING_TAX_REPORT_EDIT,

        /// <summary>
        /// Requests: view the requesting user's profile 91, settings 92, delete 93, process 94 and
        /// view 95.
        /// </summary>
        [Description("Заявки. Просмотр информации о пользователе")]
        READ_USER_PROFILE,

        [Description("Заявки. Настройки")]
        ORDER_SETTINGS_EDIT,

        [Description("Заявки. Удаление заявок")]
        ORDER_DELETE,

        [Description("Заявки. Обработка заявок")]
        ORDER_MANAGER,

        [Description("Заявки. Просмотр заявок")]
        ORDER_READ,

        /// <summary>
        /// Association billing under requests: view invoices 96, edit agreements 97, edit and send
        /// invoices 98.
        /// </summary>
        [Description("Ассоциации. Заявки. Просмотр счетов")]
        BILLING_READ,

        [Description("Ассоциации. Заявки. Редактирование договоров")]
        BILLING_AGREEMENT_EDIT,

        [Description("Ассоциации. Заявки. Редактирование и отправка счетов")]
        BILLING_INVOICE_EDIT,

        //RND-6785 Контакты

        [Description("Контакты. Просмотр всех контактов")]
        CONTACT_READ,

        /// <summary>
        /// Contacts: CONTACT_READ above is 99, labelled as viewing all contacts; global add, edit
        /// and delete are 100 to 102, and the OWN family for personal contacts is 103 to 106.
        /// </summary>
        [Description("Контакты. Добавление глобальных контактов")]
        CONTACT_ADD,

        [Description("Контакты. Редактирование глобальных контактов")]
        CONTACT_EDIT,

        [Description("Контакты. Удаление глобальных контактов")]
        CONTACT_DELETE,

        [Description("Контакты. Просмотр личных контактов")]
        CONTACT_OWN_READ,

        [Description("Контакты. Добавление личных контактов")]
        CONTACT_OWN_ADD,

        [Description("Контакты. Редактирование личных контактов")]
        CONTACT_OWN_EDIT,

        [Description("Контакты. Удаление личных контактов")]
        CONTACT_OWN_DELETE,

        //RND-6870 Задачи

        [Description("Задачи. Просмотр всех задач")]
        TASK_READ,

        /// <summary>
        /// Tasks repeat the contacts layout: TASK_READ above is 107, global add, edit and delete
        /// 108 to 110, personal TASK_OWN_* 111 to 114.
        /// </summary>
        [Description("Задачи. Добавление глобальных задач")]
        TASK_ADD,

        [Description("Задачи. Редактирование глобальных задач")]
        TASK_EDIT,

        [Description("Задачи. Удаление глобальных задач")]
        TASK_DELETE,

        [Description("Задачи. Просмотр личных задач")]
        TASK_OWN_READ,

        [Description("Задачи. Добавление личных задач")]
        TASK_OWN_ADD,

        [Description("Задачи. Редактирование личных задач")]
        TASK_OWN_EDIT,

        [Description("Задачи. Удаление личных задач")]
        TASK_OWN_DELETE,
        /// <summary>
        /// CRM rights, values 115 to 118, have no Description attribute.
        /// </summary>
        CRM_SETTINGS_EDIT,
        CRM_SETTINGS_READ,
        CRM_RESPONSIBLE_EDIT,
        CRM_MANAGER_EDIT,

        //РАСПРЕДЕЛЕННАЯ РАБОТА
        [Description("Проекты. Просмотр всех проектов")]
        PROJECT_READ,

        /// <summary>
        /// Projects: PROJECT_READ above is 119; global add, edit and delete are 120 to 122,
        /// personal PROJECT_OWN_* 123 to 126.
        /// </summary>
        [Description("Проекты. Добавление глобальных проектов")]
        PROJECT_ADD,

        [Description("Проекты. Редактирование глобальных проектов")]
        PROJECT_EDIT,

        [Description("Проекты. Удаление глобальных проектов")]
        PROJECT_DELETE,

        [Description("Проекты. Просмотр личных проектов")]
        PROJECT_OWN_READ,

        [Description("Проекты. Добавление личных проектов")]
        PROJECT_OWN_ADD,

        [Description("Проекты. Редактирование личных проектов")]
        PROJECT_OWN_EDIT,

        [Description("Проекты. Удаление личных проектов")]
        PROJECT_OWN_DELETE,

        /// <summary>
        /// Feed: add, edit and delete any item 127 to 129, edit or delete one's own 130 and 131;
        /// there is no feed read right.
        /// </summary>
        [Description("Лента. Добавление новости в ленту")]
        FEED_ADD,

        [Description("Лента. Редактирование новости в ленте")]
        FEED_EDIT,

        [Description("Лента. Удаление новости из ленты")]
        FEED_DELETE,

        [Description("Лента. Редактирование собственной новости в ленте")]
        FEED_OWN_EDIT,

        [Description("Лента. Удаление собственной новости из ленты")]
        FEED_OWN_DELETE,

        /// <summary>
        /// Calls: view all 132 and view own 133.
        /// </summary>
        [Description("Звонки. Просмотр всех звонков")]
        CALL_READ,

        [Description("Звонки. Просмотр собственных звонков")]
        CALL_OWN_READ,
        /// <summary>
        /// ORG_DOCUMENT_*, SETTINGS_MAIN_*, DASHBOARD_READ and OWNER_NOTIFICATION_EDIT, values 134
        /// to 139, have no Description attribute.
        /// </summary>
        ORG_DOCUMENT_READ,
        ORG_DOCUMENT_EDIT,
        SETTINGS_MAIN_READ,
        SETTINGS_MAIN_EDIT,
        DASHBOARD_READ,
        OWNER_NOTIFICATION_EDIT,

        //RND-9122 Бухгалтерия
        MEETING_READ,
        /// <summary>
        /// MEETING_READ above is 140 and this is 141; neither has a Description.
        /// </summary>
        MEETING_EDIT,
        /// <summary>
        /// Newer accounting block, mostly READ then EDIT pairs, starting with accruals at 142 and
        /// 143.
        /// </summary>
        [Description("Бухгалтерия. Начисления. Просмотр")]
        AC_ACCRUAL_DOC_READ,

        [Description("Бухгалтерия. Начисления. Редактирование")]
        AC_ACCRUAL_DOC_EDIT,


        /// <summary>
        /// Adjustments: view 144 and edit 145.
        /// </summary>
        [Description("Бухгалтерия. Корректировка. Просмотр")]
        AC_ADJUSTMENT_DOC_READ,

        [Description("Бухгалтерия. Корректировка. Редактирование")]
        AC_ADJUSTMENT_DOC_EDIT,


        /// <summary>
        /// Organisation meters 146 and 147 and their readings 148 and 149; object meters and
        /// readings follow as 150 to 153.
        /// </summary>
        [Description("Бухгалтерия. Счетчики организации. Просмотр")]
        AC_ORG_COUNTER_READ,

        [Description("Бухгалтерия. Счетчики организации. Редактирование")]
        AC_ORG_COUNTER_EDIT,


        [Description("Бухгалтерия. Показания организации. Просмотр")]
        AC_ORG_COUNTER_IND_READ,

        [Description("Бухгалтерия. Показания организации. Редактирование")]
        AC_ORG_COUNTER_IND_EDIT,

        [Description("Бухгалтерия. Счетчики объекта. Просмотр")]
        AC_APT_COUNTER_READ,

        [Description("Бухгалтерия. Счетчики объекта. Редактирование")]
        AC_APT_COUNTER_EDIT,


        [Description("Бухгалтерия. Показания объекта. Просмотр")]
        AC_APT_COUNTER_IND_READ,

        [Description("Бухгалтерия. Показания объекта. Редактирование")]
        AC_APT_COUNTER_IND_EDIT,

        /// <summary>
        /// Accounting tariffs 154 and 155, distinct members from TARIFF_* (44 to 47).
        /// </summary>
        [Description("Бухгалтерия. Тарифы. Просмотр")]
        AC_TARIFF_READ,

        [Description("Бухгалтерия. Тарифы. Редактирование")]
        AC_TARIFF_EDIT,


        /// <summary>
        /// Accruals statement view, 156; AC_WAGE_REPORT_READ (177) has the identical label.
        /// </summary>
        [Description("Бухгалтерия. Ведомость начислений. Просмотр")]
        AC_BILL_REPORT_READ,

        /// <summary>
        /// Labelled as the canonical analytics report, value 157.
        /// </summary>
        [Description("Отчет. Канонические аналитики. Просмотр")]
        AC_BILL_ANALYTICS_REPORT_READ,


        /// <summary>
        /// Reconciliation per object 158 and advances by period 159.
        /// </summary>
        [Description("Бухгалтерия. Сверка по объекту. Просмотр")]
        AC_APT_RECON_READ,

        [Description("Бухгалтерия. Авансы по периодам. Просмотр")]
        AC_APT_RECON_PERIOD_READ,


        /// <summary>
        /// Operation postings view and edit 160 and 161, then the operations journal view 162.
        /// </summary>
        [Description("Бухгалтерия. Проводки по операциям. Просмотр")]
        AC_TRANSACTION_READ,

        [Description("Бухгалтерия. Проводки по операциям. Редактирование")]
        AC_TRANSACTION_EDIT,

        [Description("Бухгалтерия. Журнал операций. Просмотр")]
        AC_TRANSACTION_REPORT_READ,


        /// <summary>
        /// Goods card 163 and 164, write-off and receipt documents 165 and 166, warehouse stock
        /// view 167.
        /// </summary>
        [Description("Бухгалтерия. Карточка товаров. Просмотр")]
        AC_NOMENCLATURE_READ,

        [Description("Бухгалтерия. Карточка товаров. Редактирование")]
        AC_NOMENCLATURE_EDIT,


        [Description("Бухгалтерия. Списание/оприходование. Просмотр")]
        AC_NOMENCLATURE_DOC_READ,

        [Description("Бухгалтерия. Списание/оприходование. Редактирование")]
        AC_NOMENCLATURE_DOC_EDIT,


        [Description("Бухгалтерия. Остатки на складах. Просмотр")]
        AC_NOMENCLATURE_REPORT_READ,


        /// <summary>
        /// Fixed-asset register 168 and 169, asset write-off 170 and 171, residual value view 172.
        /// </summary>
        [Description("Бухгалтерия. Реестр ОС. Просмотр")]
        AC_ASSET_READ,

        [Description("Бухгалтерия. Реестр ОС. Редактирование")]
        AC_ASSET_EDIT,


        [Description("Бухгалтерия. Списание имущества. Просмотр")]
        AC_ASSET_DOC_READ,

        [Description("Бухгалтерия. Списание имущества. Редактирование")]
        AC_ASSET_DOC_EDIT,


        [Description("Бухгалтерия. Остаточная стоимость имущества. Просмотр")]
        AC_ASSET_REPORT_READ,


        /// <summary>
        /// Staffing schedule 173 and 174, wage accrual documents 175 and 176, wage statement view
        /// 177.
        /// </summary>
        [Description("Бухгалтерия. Штатное расписание. Просмотр")]
        AC_STAFF_DOC_READ,

        [Description("Бухгалтерия. Штатное расписание. Редактирование")]
        AC_STAFF_DOC_EDIT,


        [Description("Бухгалтерия. Начисление. Просмотр")]
        AC_WAGE_ACC_DOC_READ,

        [Description("Бухгалтерия. Начисление. Редактирование")]
        AC_WAGE_ACC_DOC_EDIT,


        [Description("Бухгалтерия. Ведомость начислений. Просмотр")]
        AC_WAGE_REPORT_READ,


        /// <summary>
        /// Cash-flow items: view 178 and edit 179.
        /// </summary>
        [Description("Бухгалтерия. Статьи движений ДС. Просмотр")]
        AC_FLOW_ITEM_READ,

        [Description("Бухгалтерия. Статьи движений ДС. Редактирование")]
        AC_FLOW_ITEM_EDIT,


        /// <summary>
        /// Counterparties 180 and 181 with their card report 182; individuals follow the same
        /// shape, 183 to 185.
        /// </summary>
        [Description("Бухгалтерия. Контрагенты. Просмотр")]
        AC_COMPANY_READ,

        [Description("Бухгалтерия. Контрагенты. Редактирование")]
        AC_COMPANY_EDIT,

        [Description("Бухгалтерия. Карточки контрагента. Просмотр")]
        AC_COMPANY_REPORT_READ,


        [Description("Бухгалтерия. Физ. лица. Просмотр")]
        AC_PERSON_READ,

        [Description("Бухгалтерия. Физ. лица. Редактирование")]
        AC_PERSON_EDIT,

        [Description("Бухгалтерия. Карточка физ. лица. Просмотр")]
        AC_PERSON_REPORT_READ,


        /// <summary>
        /// Positions 186 and 187, employees 188 and 189, storages 190 and 191.
        /// </summary>
        [Description("Бухгалтерия. Должности. Просмотр")]
        AC_POSITION_READ,

        [Description("Бухгалтерия. Должности. Редактирование")]
        AC_POSITION_EDIT,


        [Description("Бухгалтерия. Сотрудники. Просмотр")]
        AC_EMPLOYEE_READ,

        [Description("Бухгалтерия. Сотрудники. Редактирование")]
        AC_EMPLOYEE_EDIT,


        [Description("Бухгалтерия. Склады. Просмотр")]
        AC_STORAGE_READ,

        [Description("Бухгалтерия. Склады. Редактирование")]
        AC_STORAGE_EDIT,


        /// <summary>
        /// Chart of accounts 192 and 193, account analysis view 194.
        /// </summary>
        [Description("Бухгалтерия. Счета учета. Просмотр")]
        AC_BALANCE_ACC_READ,

        [Description("Бухгалтерия. Счета учета. Редактирование")]
        AC_BALANCE_ACC_EDIT,

        [Description("Бухгалтерия. Анализ счетов. Просмотр")]
        AC_BALANCE_REPORT_READ,


        /// <summary>
        /// Period closing: view 195 and edit 196.
        /// </summary>
        [Description("Бухгалтерия. Закрытие периода. Просмотр")]
        AC_CLOSE_PERIOD_DOC_READ,

        [Description("Бухгалтерия. Закрытие периода. Редактирование")]
        AC_CLOSE_PERIOD_DOC_EDIT,

        /// <summary>
        /// General ledger view is 197; its edit right AC_ACC_ENTRY_EDIT, 198, has no Description.
        /// </summary>
        [Description("Бухгалтерия. Главная книга. Просмотр")]
        AC_ACC_ENTRY_READ,
        AC_ACC_ENTRY_EDIT,


        /// <summary>
        /// Payment schedule 199 and 200; payment calendar view is 201, and its edit right, 202, has
        /// no Description.
        /// </summary>
        [Description("Бухгалтерия. Платежное расписание. Просмотр")]
        AC_SCHEDULE_READ,

        [Description("Бухгалтерия. Платежное расписание. Редактирование")]
        AC_SCHEDULE_EDIT,

        [Description("Бухгалтерия. Платежный календарь. Просмотр")]
        AC_CALENDAR_READ,
        AC_CALENDAR_EDIT,


        /// <summary>
        /// By member name, money accounts are 203 and 204 and payment systems 205 and 206.
        /// </summary>
        [Description("Бухгалтерия. Денежные операции. Просмотр")]
        AC_MONEY_ACC_READ,

        [Description("Бухгалтерия. Движения ДС. Редактирование")]
        AC_MONEY_ACC_EDIT,

        [Description("Бухгалтерия. Движения ДС. Просмотр")]
        AC_PAYMENT_SYSTEM_READ,

        [Description("Бухгалтерия. Денежные средства. Редактирование")]
        AC_PAYMENT_SYSTEM_EDIT,


        /// <summary>
        /// Labelled as initials: view 207 and edit 208.
        /// </summary>
        [Description("Бухгалтерия. Инициалы. Просмотр")]
        AC_INITIALS_READ,

        [Description("Бухгалтерия. Инициалы. Редактирование")]
        AC_INITIALS_EDIT,

        [Description("Бухгалтерия. Настройки. Просмотр")]
        AC_SETTINGS_READ,

        /// <summary>
        /// AC_SETTINGS_READ above is 209 and this last member is 210; adding new rights after it
        /// leaves every existing value unchanged.
        /// </summary>
        [Description("Бухгалтерия. Настройки. Редактирование")]
        AC_SETTINGS_EDIT
    }
}
