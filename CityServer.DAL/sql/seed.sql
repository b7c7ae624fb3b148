-- seed.sql: the settings rows the code needs to start and run (app_config id 1, config key/value
-- rows) and a few plain dictionary rows (city, district, streets, problem/cause, company, alert,
-- survey ...), all with local values. Load after schema.sql: mariadb cityserver < seed.sql
-- Rerunnable: every row has a fixed id and goes in with INSERT IGNORE, so rows that already exist
-- (including settings the application changed since) are left as they are.
-- Outside servers: mail goes to an SMTP server on 127.0.0.1:2525 (no SSL, no credentials); every
-- configurable outside HTTP URL points at a stand-in on http://127.0.0.1:8089/.
SET NAMES utf8mb4;

-- ---------------------------------------------------------------------------------------------
-- app_config: AppConfigHelper reads the row with valid = 1 and the highest id (salt, name,
-- name_ukr, lat, lng, login_by_phone); AlertHelper.getcontacts the valid row with the highest
-- version (phones, phonesTitle, phonesTitle_ukr); DALModule.Register loads id 1.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `app_config`
  (`id`, `valid`, `version`, `name`, `name_ukr`, `subname`, `subname_ukr`, `type`, `type_ukr`,
   `lat`, `lng`, `zoom`, `lang`, `phones`, `phonesTitle`, `phonesTitle_ukr`,
   `title`, `title_ukr`, `outerLinkName`, `outerLinkName_ukr`, `outerLinkHref`,
   `mode`, `streetType`, `citySelectType`, `showNews`, `login_by_phone`,
   `hide_works`, `area_select`, `salt`,
   `smtpHost`, `smtpPort`, `smtpEnableSsl`, `smtpUseDefaultCredentials`, `smtpUsername`, `smtpPassword`, `smtpFrom`,
   `send_to_exec`, `required_exec`, `positive_statuses`, `infobip_login`, `infobip_pass`,
   `lanlenor_integration`, `lanlenor_integration_exec`, `base_domain`, `messengersPhone`)
VALUES
  (1, 1, 1, 'Полтава', 'Полтава', 'Контакт-центр', 'Контакт-центр', 'город', 'місто',
   49.5883, 34.5514, 12, 'ua', '15-80', 'Телефон горячей линии', 'Телефон гарячої лінії',
   'Контакт-центр города Полтава', 'Контакт-центр міста Полтава', 'Сайт города', 'Сайт міста', 'http://127.0.0.1:8080/',
   0, 0, 0, 1, 1,
   0, 0, 'local-cityserver-salt',
   '127.0.0.1', 2525, 0, 0, NULL, NULL, 'noreply@cityserver.local',
   1, 0, 0, 'local', 'local',
   0, NULL, 'http://127.0.0.1:8080', '+380500000000');

-- ---------------------------------------------------------------------------------------------
-- config: key/value rows read through ConfigHelper.Get<T>(key, default). Values are parsed with
-- the invariant culture: numbers with a dot, bool as True/False (a "0"/"1" would not convert).
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `config` (`id`, `key`, `value`) VALUES
  (1,  'lat',                   '49.5883'),
  (2,  'lng',                   '34.5514'),
  (3,  'name_ukr',              'Полтава'),
  (4,  'IsMorPort',             'False'),
  (5,  'is_mariupol',           '0'),
  (6,  'is_krivrog',            '0'),
  (7,  'not_performed',         '0'),
  (8,  'send_to_exec',          '1'),
  (9,  'sms_Service',           '0'),
  (10, 'infobip_login',         'local'),
  (11, 'infobip_pass',          'local'),
  (12, 'base_domain',           'http://127.0.0.1:8080'),
  (13, 'kc_domain',             'http://127.0.0.1:8080'),
  (14, 'outerLinkHref',         'http://127.0.0.1:8080/'),
  (15, 'feedback_email',        'feedback@cityserver.local'),
  (16, 'messengersPhone',       '+380500000000'),
  (17, 'ChatBotUrl',            'http://127.0.0.1:8089/chatbot/push'),
  (18, 'ChatBotViberUrl',       'http://127.0.0.1:8089/viber/push'),
  (19, 'ChatBotViberApiKey',    'local-viber-key'),
  (20, 'ChatBotTelegramUrl',    'http://127.0.0.1:8089/telegram/push'),
  (21, 'ChatBotTelegramApiKey', 'local-telegram-key'),
  (22, 'VisicomKey',            'local-visicom-key'),
  (23, 'GoogleKey',             'local-google-key');

-- ---------------------------------------------------------------------------------------------
-- Address dictionaries. UserHelper calls dir_cityRepository.GetBoth(1); the statistics SQL joins
-- contact_center -> dir_street (deleted<>1) -> dir_distr (deleted<>1) -> dir_city.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `gcc_area` (`id`, `name`, `name_ukr`, `deleted`) VALUES
  (1, 'Полтавская область', 'Полтавська область', 0);

INSERT IGNORE INTO `dir_city` (`id`, `name`, `name_ukr`, `deleted`, `IsOsm`, `area_id`, `id_visicom`) VALUES
  (1, 'Полтава', 'Полтава', 0, 0, 1, NULL);

INSERT IGNORE INTO `dir_distr` (`id`, `name`, `name_ukr`, `city_id`, `short_name`, `prefix`, `deleted`) VALUES
  (1, 'Шевченковский район', 'Шевченківський район', 1, 'Шевч.', 1, 0);

INSERT IGNORE INTO `dir_street_type` (`id`, `name_short`, `name_full`, `name_short_ukr`, `name_full_ukr`) VALUES
  (1, 'ул.', 'улица', 'вул.', 'вулиця');

INSERT IGNORE INTO `dir_street` (`id`, `name`, `name_ukr`, `type`, `distr`, `deleted`, `new_id`) VALUES
  (1, 'Соборности', 'Соборності', 1, 1, 0, NULL),
  (2, 'Европейская', 'Європейська', 1, 1, 0, NULL);

-- ---------------------------------------------------------------------------------------------
-- Client dictionaries.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `gcc_client_category` (`id`, `name`, `name_ukr`, `code`) VALUES
  (1, 'Физическое лицо', 'Фізична особа', 1);

INSERT IGNORE INTO `gcc_client_status` (`id`, `name`, `name_ukr`, `code`) VALUES
  (1, 'Житель города', 'Мешканець міста', 1);

-- ---------------------------------------------------------------------------------------------
-- Requests: reglament (hours to fix, read as dir_reglament.time via dir_cc_cause.reglament_id),
-- problem and cause (listed when is_public = 1, deleted = 0, outerproblem = 0), source, the
-- application source/type/subject/token dictionaries (Contact_centerHelper looks up the source
-- with prefix 'МОБ' and the token with prefix 'НЕЗ').
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `dir_reglament` (`id`, `time`, `name`) VALUES
  (1, 72, '72 години');

INSERT IGNORE INTO `dir_cc_problem`
  (`id`, `name`, `name_ukr`, `reglament`, `recount`, `approver`, `image`, `deleted`, `exec`, `is_public`,
   `priority`, `code`, `outerproblem`, `msg`, `msg_ukr`, `about`, `about_ukr`, `position`)
VALUES
  (1, 'Благоустройство', 'Благоустрій', 72, 0, NULL, NULL, 0, 1, 1,
   0, '01', 0, NULL, NULL, 'Дороги, тротуары, дворы', 'Дороги, тротуари, двори', 1);

INSERT IGNORE INTO `dir_cc_cause`
  (`id`, `id_problem`, `name`, `name_ukr`, `reglament_id`, `deleted`, `exec`, `is_public`, `code`)
VALUES
  (1, 1, 'Яма на дороге', 'Яма на дорозі', 1, 0, 1, 1, '0101');

INSERT IGNORE INTO `dir_cc_from` (`id`, `name`) VALUES
  (1, 'Мобільний застосунок');

INSERT IGNORE INTO `gcc_app_source` (`id`, `name`, `name_ukr`, `prefix`, `code`, `type`) VALUES
  (1, 'Мобильное приложение', 'Мобільний застосунок', 'МОБ', 1, 1);

INSERT IGNORE INTO `gcc_app_type` (`id`, `name`, `name_ukr`, `prefix`, `code`) VALUES
  (1, 'Жалоба', 'Скарга', 'СКА', 1);

INSERT IGNORE INTO `gcc_app_subject` (`id`, `name`, `name_ukr`, `prefix`, `code`) VALUES
  (1, 'Коммунальное хозяйство', 'Комунальне господарство', 'КОМ', 1);

INSERT IGNORE INTO `gcc_app_token` (`id`, `name`, `name_ukr`, `prefix`, `code`) VALUES
  (1, 'Неудовлетворительно', 'Незадовільно', 'НЕЗ', 1);

-- ---------------------------------------------------------------------------------------------
-- Company (executor): kp_group 1 matches dir_cc_cause.exec 1; use_rating > 0 and deleted = 0 make
-- it visible to the guest bot rating list. kp_problems links it to the problem, dir_kp_house to a
-- house on street 1.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `dir_kp`
  (`id`, `name`, `name_ukr`, `type`, `ceo`, `manager`, `email`, `send_email`, `deleted`, `kp_group`,
   `phone`, `city_id`, `problems`, `priority`, `use_rating`)
VALUES
  (1, 'КП «Городское хозяйство»', 'КП «Міське господарство»', 1, NULL, NULL, 'kp@cityserver.local', 0, 0, 1,
   '+380530000000', 1, '1', 1, 1);

INSERT IGNORE INTO `kp_problems` (`id`, `KpID`, `ProblemID`) VALUES
  (1, 1, 1);

INSERT IGNORE INTO `dir_kp_house` (`id`, `kp_id`, `street_id`, `house`, `first_kp_id`) VALUES
  (1, 1, 1, '1', 1);

-- A dispatcher account (role_id 9): DorlaTroLink's request creation reads the first user with
-- role_id 9 and uses its id without a null check. No password: it is not meant for signing in.
INSERT IGNORE INTO `users`
  (`id`, `login`, `surname`, `name`, `password`, `role_id`, `is_work`, `deleted`, `wrong_login_tries`)
VALUES
  (1, 'dispatcher', 'Диспетчер', 'Контакт-центру', NULL, 9, 1, 0, 0);

-- ---------------------------------------------------------------------------------------------
-- Alerts: a null lang / type / city acts as a wildcard; the alert is open from 2025 to 2035.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `alert_type` (`id`, `name`, `lang`, `about`) VALUES
  (1, 'Планові роботи', NULL, 'Планові ремонтні роботи');

INSERT IGNORE INTO `alert`
  (`id`, `create_date`, `from_date`, `to_date`, `text`, `content`, `lang`, `client_id`, `city_id`, `type_id`, `is_alarm`)
VALUES
  (1, '2025-01-01 00:00:00', '2025-01-01 00:00:00', '2035-12-31 23:59:59',
   'Планове відключення води', 'Планове відключення холодної води на вул. Соборності, 1.', NULL, 0, 1, 1, 0);

-- ---------------------------------------------------------------------------------------------
-- Information (bot help tree): a top-level row has parent_id NULL.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `information` (`id`, `parent_id`, `title`, `url`, `description`, `position`) VALUES
  (1, NULL, 'Довідка', 'http://127.0.0.1:8080/info', 'Як подати звернення до контакт-центру', 1);

-- ---------------------------------------------------------------------------------------------
-- Survey: one active template for every city and language (city_id NULL, lang NULL), open from
-- 2025 to 2035, with one field of type 1 and two variants.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `survey_field_type` (`id`, `name`, `about`) VALUES
  (1, 'radio', 'Один варіант відповіді');

INSERT IGNORE INTO `survey_template`
  (`id`, `create_date`, `from_date`, `to_date`, `name`, `about`, `lang`, `client_id`, `city_id`, `is_active`)
VALUES
  (1, '2025-01-01 00:00:00', '2025-01-01 00:00:00', '2035-12-31 23:59:59',
   'Якість прибирання', 'Оцініть прибирання вулиць', NULL, 0, NULL, 1);

INSERT IGNORE INTO `survey_field` (`id`, `name`, `about`, `template_id`, `type_id`) VALUES
  (1, 'Як ви оцінюєте прибирання вашої вулиці?', NULL, 1, 1);

INSERT IGNORE INTO `survey_variant` (`id`, `name`, `about`, `field_id`) VALUES
  (1, 'Добре', NULL, 1),
  (2, 'Погано', NULL, 1);

-- ---------------------------------------------------------------------------------------------
-- Outside servers (ids 2000-2999): base URLs of the SMS gateway (SmsSender: {sms_Url}/sms/2/text/
-- advanced) and of the geocoders that UserHelper calls (VisicomUrl, GoogleUrl), all answered by the
-- stand-in stubs/outside/server.py on 127.0.0.1:8089.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `config` (`id`, `key`, `value`) VALUES
  (2000, 'sms_Url',    'http://127.0.0.1:8089'),
  (2001, 'VisicomUrl', 'http://127.0.0.1:8089'),
  (2002, 'GoogleUrl',  'http://127.0.0.1:8089');

-- ---------------------------------------------------------------------------------------------
-- DorlaTroLink (link API for an outside request system): the API keys that GetToken accepts
-- (comma separated) and the secret its service tokens are signed with.
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `config` (`id`, `key`, `value`) VALUES
  (7000, 'DorlaTroApiKeys',     'local-dorlatro-key'),
  (7001, 'DorlaTroTokenSecret', 'local-dorlatro-token-secret');

-- ---------------------------------------------------------------------------------------------
-- Guest bot (ids 1000-1999): the bot's account, whose sid the bot sends as the header "Token"
-- (GuestBot.Authorized).
-- ---------------------------------------------------------------------------------------------
INSERT IGNORE INTO `users`
  (`id`, `login`, `surname`, `name`, `password`, `sid`, `role_id`, `is_work`, `deleted`, `wrong_login_tries`)
VALUES
  (1000, 'guestbot', 'Бот', 'Гостьовий', NULL, 'guestbot-token-1000', NULL, 1, 0, 0);
